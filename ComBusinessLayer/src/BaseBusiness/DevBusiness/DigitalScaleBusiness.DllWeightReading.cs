/*
 * Polls the configured scale once and returns the shared WeightDataTarget object updated with the
 * reading. ElecGetWeightDll switches on the configured scale name and calls that scale's native
 * reader. It strips unit text from the reply, parses the rest into kilograms rounded to three
 * places, and sets WeightSuccess when the reading counts as stable. Several branches judge
 * stability by comparing with GlobalLastWeight, which persists between calls, so two equal nonzero
 * polls in a row are needed; other branches trust a flag or return code from the device. After the
 * switch a success is logged, the kilogram value is scaled to the configured display unit, and
 * that unit is copied to CommBusiness.GlobalCurrWeightUnit.
 */
using ComBusinessLayer.IBaseBusiness.IDevBusiness;
using Models.DeviceModels;
using SeviceLayer;
using SeviceLayer.ServiceHelper;
using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Timers;
using System.Windows.Forms;

namespace ComBusinessLayer.BaseBusiness.DevBusiness
{
    /// <summary>
    /// 电子秤业务
    /// </summary>
    public partial class DigitalScaleBusiness : IDigitalScaleBusiness
    {
        private decimal lastKgWeight;
        private decimal lastUnitWeight;

        /// <summary>
        /// 通过驱动DLL获取电子秤重量值
        /// </summary>
        /// <returns>重量数据</returns>
        public WeightData ElecGetWeightDll()
        {
            //电子秤数据
            string allValue = "";
            // Holds the weight text left after the field split and unit stripping; the branches
            // parse it into kilograms.
            string valueString = "";
            // Reset to empty in every branch before it is compared, so the comparison with
            // valueString only rejects empty text. Change detection between polls really happens
            // against GlobalLastWeight.
            string lastValue = "";
            // Decimal keeps the three-place weight exact, so equal readings from two polls compare
            // equal in the stability test below.
            decimal weight = 0;
            // Native return code for the branches that record one; it stays -1 when a branch never
            // assigns it.
            int ret = -1;
            // Holds the leading status digit parsed from the replies whose first character is a
            // digit.
            int result = 0;

            // The request is logged before any driver call, so a driver call that never returns
            // still leaves this entry in the log.
            Log4NetService.NotesToFile3("微型电子秤:" + ElecParam.ElecName + "|请求重量数值..", ElecParam.ElecComLog);
            if (WeightDataTarget.ProductsWeight == lastUnitWeight)
            {
                WeightDataTarget.ProductsWeight = lastKgWeight;
            }

            // Case labels are exact, case-sensitive string matches on the configured name. A name
            // that matches none falls to default and leaves WeightDataTarget with the values from
            // the previous poll.
            switch (ElecParam.ElecName)
            {
                case "二维电子秤":
                    {
                        try
                        {
                            // The reply is expected as ';'-separated fields, and the second field
                            // carries the weight with its unit, e.g. "x;1.250kg" yields "1.250kg".
                            allValue = GetAllValue();
                            valueString = "";
                            lastValue = "";
                            weight = 0;
                            if (!string.IsNullOrWhiteSpace(allValue))
                            {
                                string[] valArray = allValue.Split(';');
                                // With fewer than two fields valueString stays empty, the
                                // whitespace check below skips the update, and the previous poll's
                                // values are returned.
                                if (valArray.Length >= 2)
                                {
                                    valueString = valArray[1];
                                }

                                Log4NetService.NotesToFile2("「重量」" + valueString);
                                // Replace is case-sensitive, so only "kg" and "Kg" are removed.
                                // Any other casing stays in the text, TryParse fails, and the
                                // reading becomes 0.
                                if (valueString.IndexOf("kg") >= 0)
                                {
                                    valueString = valueString.Replace("kg", "");
                                }

                                if (valueString.IndexOf("Kg") >= 0)
                                {
                                    valueString = valueString.Replace("Kg", "");
                                }


                                if (!string.IsNullOrWhiteSpace(valueString) && valueString != lastValue)
                                {
                                    lastValue = valueString;
                                    // The TryParse result is ignored: on failure weight is 0,
                                    // which can never pass the stability test. Parsing uses the
                                    // current culture, so the reply's decimal separator must match
                                    // the machine's culture.
                                    decimal.TryParse(lastValue, out weight);
                                    // Math.Round on a decimal rounds half to even by default:
                                    // 1.2345 becomes 1.234 and 1.2355 becomes 1.236.
                                    weight = Math.Round(weight, 3);

                                    // A reading counts as stable only when it equals the previous
                                    // poll's value and is positive. Polls of 1.250 then 1.250 make
                                    // the second a success. Polls of 1.250 then 1.251 are both
                                    // unstable, and GlobalLastWeight becomes 1.251. Zero never
                                    // succeeds, so an empty scale always reports failure.
                                    if (weight == GlobalLastWeight && weight > 0)
                                    {
                                        WeightDataTarget.ProductsWeight = weight;
                                        WeightDataTarget.WeightSuccess = true;
                                    }
                                    else
                                    {
                                        WeightDataTarget.ProductsWeight = weight;
                                        WeightDataTarget.WeightSuccess = false;
                                        // GlobalLastWeight is updated only on the unstable path;
                                        // on the stable path it already equals weight.
                                        GlobalLastWeight = weight;
                                    }
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            // Any exception from the driver or the parsing zeroes the shared
                            // result, so a weight from an earlier poll is not reported as current.
                            WeightDataTarget.ProductsWeight = 0;
                            WeightDataTarget.WeightSuccess = false;
                            Log4NetService.NotesToFile2("「获取电子秤异常」" + ex.Message);
                        }
                        break;
                    }
                case "科尚电子秤":
                    {
                        try
                        {
                            allValue = GetAllValue();
                            valueString = "";
                            lastValue = "";
                            weight = 0;
                            // This scale reports grams, and the same ';'-field layout applies as
                            // in the kilogram branch above.
                            if (!string.IsNullOrWhiteSpace(allValue))
                            {
                                string[] valArray = allValue.Split(';');
                                if (valArray.Length >= 2)
                                {
                                    valueString = valArray[1];
                                }

                                Log4NetService.NotesToFile2("「重量」" + valueString);
                                // Replace removes every "g" in the text, so "1250g" becomes
                                // "1250".
                                if (valueString.IndexOf("g") >= 0)
                                {
                                    valueString = valueString.Replace("g", "");
                                }

                                if (valueString.IndexOf("Kg") >= 0)
                                {
                                    valueString = valueString.Replace("Kg", "");
                                }


                                if (!string.IsNullOrWhiteSpace(valueString) && valueString != lastValue)
                                {
                                    lastValue = valueString;
                                    decimal.TryParse(lastValue, out weight);
                                    // Grams are converted to kilograms before rounding: "1250"
                                    // gives 1250 / 1000 = 1.25, and 1234.5 g gives 1.2345, rounded
                                    // half to even to 1.234.
                                    weight = Math.Round(weight / 1000, 3);
                                    // Same two-equal-polls stability rule as above, applied to the
                                    // kilogram value.
                                    if (weight == GlobalLastWeight && weight > 0)
                                    {
                                        WeightDataTarget.ProductsWeight = weight;
                                        WeightDataTarget.WeightSuccess = true;
                                    }
                                    else
                                    {
                                        WeightDataTarget.ProductsWeight = weight;
                                        WeightDataTarget.WeightSuccess = false;
                                        GlobalLastWeight = weight;
                                    }
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            WeightDataTarget.ProductsWeight = 0;
                            WeightDataTarget.WeightSuccess = false;
                            Log4NetService.NotesToFile2("「获取电子秤异常」" + ex.Message);
                        }
                        break;
                    }
                case "兆骐电子秤":
                    {
                        try
                        {
                            // The driver returns a pointer to an ANSI string, and PtrToStringAnsi
                            // copies it into a managed string. A null pointer yields null, which
                            // the whitespace check turns into no update.
                            allValue = Marshal.PtrToStringAnsi(DingJianOS2New.GetWeight());
                            valueString = "";
                            lastValue = "";
                            weight = 0;
                            if (!string.IsNullOrWhiteSpace(allValue))
                            {
                                // The whole reply is taken as the number, with no field split or
                                // unit stripping, so it must already be plain kilogram text.
                                valueString = allValue;

                                if (!string.IsNullOrWhiteSpace(valueString) && valueString != lastValue)
                                {
                                    lastValue = valueString;
                                    decimal.TryParse(lastValue, out weight);
                                    // The value is already in kilograms, so it is only rounded,
                                    // with no division.
                                    weight = Math.Round(weight, 3);

                                    if (weight == GlobalLastWeight && weight > 0)
                                    {
                                        WeightDataTarget.ProductsWeight = weight;
                                        WeightDataTarget.WeightSuccess = true;
                                    }
                                    else
                                    {
                                        WeightDataTarget.ProductsWeight = weight;
                                        WeightDataTarget.WeightSuccess = false;
                                        GlobalLastWeight = weight;
                                    }
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            WeightDataTarget.ProductsWeight = 0;
                            WeightDataTarget.WeightSuccess = false;
                            Log4NetService.NotesToFile2("「获取电子秤异常」" + ex.Message);
                        }
                        break;
                    }
                case "金馨电子秤":
                    {
                        try
                        {
                            allValue = GetAllValue();
                            valueString = "";
                            lastValue = "";
                            weight = 0;
                            // This scale reports grams with a " G" suffix, inside the same
                            // ';'-separated reply.
                            if (!string.IsNullOrWhiteSpace(allValue))
                            {

                                string[] valArray = allValue.Split(';');
                                if (valArray.Length >= 2)
                                {
                                    valueString = valArray[1];
                                }


                                Log4NetService.NotesToFile2("「重量」" + valueString);
                                // The leading space is part of the match: "1250 G" becomes "1250",
                                // which later becomes 1.25 kg.
                                if (valueString.IndexOf(" G") >= 0)
                                {
                                    valueString = valueString.Replace(" G", "");
                                }

                                if (valueString.IndexOf("Kg") >= 0)
                                {
                                    valueString = valueString.Replace("Kg", "");
                                }


                                if (!string.IsNullOrWhiteSpace(valueString) && valueString != lastValue)
                                {
                                    lastValue = valueString;
                                    decimal.TryParse(lastValue, out weight);
                                    // Gram-to-kilogram conversion as in the branch above: 1250
                                    // gives 1.250.
                                    weight = Math.Round(weight / 1000, 3);

                                    if (weight == GlobalLastWeight && weight > 0)
                                    {
                                        WeightDataTarget.ProductsWeight = weight;
                                        WeightDataTarget.WeightSuccess = true;
                                    }
                                    else
                                    {
                                        WeightDataTarget.ProductsWeight = weight;
                                        WeightDataTarget.WeightSuccess = false;
                                        GlobalLastWeight = weight;
                                    }
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            WeightDataTarget.ProductsWeight = 0;
                            WeightDataTarget.WeightSuccess = false;
                            Log4NetService.NotesToFile("「获取电子秤异常」" + ex.Message);
                        }
                        break;
                    }
                case "华枫电子秤":
                    {
                        allValue = "";
                        weight = 0;
                        try
                        {
                            weight = 0;

                            // Any reply that parses is accepted as a stable success, with no
                            // comparison to the previous poll. A reply that does not parse leaves
                            // WeightDataTarget unchanged from the last call.
                            allValue = Marshal.PtrToStringAnsi(DelphiCallDll.RM5800GetWeight());
                            // Logged to the scale log target named in configuration rather than
                            // the general weight log.
                            Log4NetService.NotesToFile3("「重量」" + allValue, ElecParam.ElecComLog);

                            if (decimal.TryParse(allValue, out weight))
                            {
                                WeightDataTarget.ProductsWeight = Math.Round(weight, 3);
                                WeightDataTarget.WeightSuccess = true;
                            }
                        }
                        catch (Exception ex)
                        {
                            WeightDataTarget.ProductsWeight = 0;
                            WeightDataTarget.WeightSuccess = false;
                            Log4NetService.NotesToFile2("「获取电子秤异常」" + ex.Message);
                        }
                        break;
                    }
                case "亿联电子秤":
                    {
                        allValue = "";
                        weight = 0;
                        try
                        {
                            allValue = "0.        0E";
                            weight = 0;
                            // The placeholder text sizes the byte buffer the driver fills in
                            // place. The buffer is exactly as long as the placeholder's encoded
                            // bytes, and it is the only storage the driver can write into.
                            byte[] allvaluebyte = System.Text.Encoding.Default.GetBytes(allValue);
                            int retValue = LFread_standard(allvaluebyte);
                            // GetString decodes the whole buffer, including any trailing
                            // placeholder bytes the driver did not overwrite.
                            allValue = Encoding.Default.GetString(allvaluebyte);
                            string weightText = allValue.Substring(1, 6);
                            string statusFlag = allValue.Substring(0, 1);
                            Log4NetService.NotesToFile3("「重量」" + allValue, ElecParam.ElecComLog);

                            // The first character is a status flag, and "=" is the one treated as
                            // a stable reading, whose digits become the successful weight.
                            if(statusFlag == "=")
                            {
                                if (decimal.TryParse(weightText, out weight))
                                {
                                    WeightDataTarget.ProductsWeight = Math.Round(weight, 3);
                                    WeightDataTarget.WeightSuccess = true;
                                }
                            }
                            else if(allValue != "0.        0E")
                            {
                                // Any other flag with a buffer that differs from the placeholder
                                // is reported as an unstable weight. A buffer still equal to the
                                // placeholder updates nothing.
                                if (decimal.TryParse(weightText, out weight))
                                {
                                    WeightDataTarget.ProductsWeight = Math.Round(weight, 3);
                                    WeightDataTarget.WeightSuccess = false;
                                }
                                else
                                {
                                    // Text that will not parse under a non-stable flag reports
                                    // zero, so no stale weight survives.
                                    WeightDataTarget.ProductsWeight = 0;
                                    WeightDataTarget.WeightSuccess = false;
                                }

                            }
                        }
                        catch (Exception ex)
                        {
                            WeightDataTarget.ProductsWeight = 0;
                            WeightDataTarget.WeightSuccess = false;
                            Log4NetService.NotesToFile3("「获取电子秤异常」" + ex.Message, ElecParam.ElecComLog);
                        }
                        break;
                    }
                case "太和TCS-150P电子秤":
                    {
                        allValue = "0.        0E";
                        weight = 0;
                        try
                        {
                            // The twelve-byte placeholder buffer is filled in place by the driver,
                            // and the call's return code decides whether the text is used.
                            byte[] allvaluebyte = System.Text.Encoding.Default.GetBytes(allValue);
                            weight = 0;
                            int retValue = ZQGetWeight(true, allvaluebyte);
                            allValue = Encoding.Default.GetString(allvaluebyte);
                            Log4NetService.NotesToFile3("「重量」" + allValue, ElecParam.ElecComLog);
                            // Only return code 0 is accepted; any other code leaves
                            // WeightDataTarget from the previous poll.
                            if (retValue == 0)
                            {
                                if (allValue.Contains("KG"))
                                {
                                    // The number is the text before "KG", e.g. "1.250KG" yields
                                    // "1.250", which gives 1.25.
                                    if (decimal.TryParse(allValue.Substring(0, allValue.IndexOf("KG")), out weight))
                                    {
                                        decimal nowweight = Math.Round(weight, 3);
                                        // A negative reading, such as when the pan weighs less
                                        // than the zero point, is clamped to 0 before it is
                                        // reported.
                                        if (nowweight < 0)
                                        {
                                            nowweight = 0;
                                        }

                                        WeightDataTarget.ProductsWeight = nowweight;
                                        WeightDataTarget.WeightSuccess = true;
                                    }
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            WeightDataTarget.ProductsWeight = 0;
                            WeightDataTarget.WeightSuccess = false;
                            Log4NetService.NotesToFile2("「获取电子秤异常」" + ex.Message);
                        }
                        break;
                    }
                case "友声TCS-150P电子秤":
                    {
                        allValue = "0.        0E";
                        weight = 0;
                        try
                        {
                            byte[] allvaluebyte = System.Text.Encoding.Default.GetBytes(allValue);
                            byte[] iCopyValueByte = System.Text.Encoding.Default.GetBytes(allValue);
                            weight = 0;
                            // Same buffer-in-place call pattern as above. The second buffer is
                            // built, but only allvaluebyte is decoded.
                            int retValue = EB_GetWeight(true, allvaluebyte);
                            allValue = Encoding.Default.GetString(allvaluebyte);
                            Log4NetService.NotesToFile3("「重量」" + allValue, ElecParam.ElecComLog);
                            if (retValue == 0)
                            {
                                // The reply ends with a space and "E". Subtracting 1 from the
                                // index of "E" cuts off that space too, e.g. "0.500 E" yields
                                // "0.500".
                                if (allValue.Contains(" E"))
                                {
                                    if (decimal.TryParse(allValue.Substring(0, allValue.IndexOf("E") - 1), out weight))
                                    {
                                        // Negative values are clamped to 0, and the reading is
                                        // marked successful with no two-poll comparison.
                                        decimal nowweight = Math.Round(weight, 3);
                                        if (nowweight < 0)
                                        {
                                            nowweight = 0;
                                        }

                                        WeightDataTarget.ProductsWeight = nowweight;
                                        WeightDataTarget.WeightSuccess = true;
                                    }
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            WeightDataTarget.ProductsWeight = 0;
                            WeightDataTarget.WeightSuccess = false;
                            Log4NetService.NotesToFile2("「获取电子秤异常」" + ex.Message);
                        }
                        break;
                    }
                case "志启TCS150P电子秤":
                    {
                        allValue = "0.        0E";
                        weight = 0;
                        try
                        {
                            byte[] allvaluebyte = System.Text.Encoding.Default.GetBytes(allValue);
                            byte[] iCopyValueByte = System.Text.Encoding.Default.GetBytes(allValue);
                            weight = 0;
                            // The driver takes two buffers, but only the first is decoded and
                            // parsed.
                            int retValue = ZhiQiGetWeightOne(allvaluebyte, iCopyValueByte);
                            allValue = Encoding.Default.GetString(allvaluebyte);
                            Log4NetService.NotesToFile3("「重量」" + allValue, ElecParam.ElecComLog);
                            if (retValue == 0)
                            {
                                // The test requires " KG" with a space, but the cut is at "KG", so
                                // a space remains at the end. decimal.TryParse allows trailing
                                // white space by default, so "1.250 KG" still gives 1.25.
                                if (allValue.Contains(" KG"))
                                {
                                    if (decimal.TryParse(allValue.Substring(0, allValue.IndexOf("KG")), out weight))
                                    {
                                        decimal nowweight = Math.Round(weight, 3);
                                        if (nowweight < 0)
                                        {
                                            nowweight = 0;
                                        }

                                        WeightDataTarget.ProductsWeight = nowweight;
                                        WeightDataTarget.WeightSuccess = true;
                                    }
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            WeightDataTarget.ProductsWeight = 0;
                            WeightDataTarget.WeightSuccess = false;
                            Log4NetService.NotesToFile2("「获取电子秤异常」" + ex.Message);
                        }
                        break;
                    }
                case "PCSCALE好运电子秤":
                    {
                        // These locals receive the driver's outputs by reference. The weight
                        // arrives in the variable named unit.
                        int unit = 0;
                        int weightNet = 0;
                        int underload = 0;
                        int overload = 0;
                        int beStable = 0;
                        allValue = "";
                        weight = 0;
                        try
                        {
                            ret = pcbox_GetWeight(ref unit, ref weightNet, ref underload, ref overload, ref beStable);
                            allValue = unit.ToString();
                            Log4NetService.NotesToFile3("「重量」" + allValue + "|返回值" + ret.ToString(), ElecParam.ElecComLog);
                            // Only return codes 3 and 1 are accepted, and underload must equal 1.
                            // Any other combination leaves the previous poll's values.
                            if (ret == 3 || ret == 1)
                            {
                                if (underload == 1 && decimal.TryParse(allValue, out weight))
                                {
                                    // The integer reading is treated as grams: unit = 1250 gives
                                    // 1250 / 1000 = 1.25 kg.
                                    WeightDataTarget.ProductsWeight = Math.Round(weight / 1000, 3);
                                    WeightDataTarget.WeightSuccess = true;
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            WeightDataTarget.ProductsWeight = 0;
                            WeightDataTarget.WeightSuccess = false;
                            Log4NetService.NotesToFile2("「获取电子秤异常」" + ex.Message);
                        }
                        break;
                    }
                case "东馨电子秤":
                    {
                        try
                        {
                            allValue = "";
                            weight = 0;
                        }
                        catch (Exception ex)
                        {
                            WeightDataTarget.ProductsWeight = 0;
                            WeightDataTarget.WeightSuccess = false;
                            Log4NetService.NotesToFile2("「获取电子秤异常」" + ex.Message);
                        }
                        break;
                    }
                case "OPOSCALE电子秤":
                    {
                        double dWeight = 0;
                        long status = 0;
                        try
                        {
                            dWeight = 0;
                            status = 0;
                            // The driver returns the weight as a double and a status code through
                            // its ref arguments.
                            ret = (int)ReadWeight(ref dWeight, ref status);
                            Log4NetService.NotesToFile2("「重量」|返回值" + ret.ToString() + "|重量及单位" + dWeight.ToString() +"|状态"+ status.ToString());
                            if (ret == 0 && status > 0)
                            {
                                // An explicit double-to-decimal cast throws OverflowException for
                                // NaN, infinity or out-of-range values, and the catch turns that
                                // into a zero reading.
                                weight = (decimal)dWeight;
                                WeightDataTarget.ProductsWeight = Math.Round(weight, 3);
                            }
                        }
                        catch (Exception ex)
                        {
                            WeightDataTarget.ProductsWeight = 0;
                            WeightDataTarget.WeightSuccess = false;
                            Log4NetService.NotesToFile2("「获取电子秤异常」" + ex.Message);
                        }
                        break;
                    }
                case "艾创ACS电子秤":
                    {
                        try
                        {
                            allValue = "0.       0E";
                            weight = 0;
                            // The buffer's size comes from the placeholder text, as in the other
                            // in-place reads.
                            byte[] allvaluebyte = System.Text.Encoding.Default.GetBytes(allValue);
                            ret = ReadACSSWeight(allvaluebyte);
                            allValue = Encoding.Default.GetString(allvaluebyte);
                            result = 0;
                            if (!string.IsNullOrWhiteSpace(allValue))
                            {
                                // The first character is parsed as a status digit. A non-digit
                                // throws FormatException, which the catch turns into a zero,
                                // unsuccessful reading.
                                result = int.Parse(allValue.Substring(0, 1));

                                // All three conditions must hold: return code 240, an odd status
                                // digit, and "kg" somewhere after the first character. Otherwise
                                // the reading is reported as zero.
                                if (ret == 240 && result % 2 == 1 && allValue.IndexOf("kg") > 0)
                                {
                                    // The seven characters after the status digit are the number,
                                    // and leading spaces are allowed, e.g. "1  1.250kg" yields "
                                    // 1.250", which gives 1.25.
                                    if (decimal.TryParse(allValue.Substring(1, 7), out weight))
                                    {
                                        WeightDataTarget.ProductsWeight = Math.Round(weight, 3);
                                        WeightDataTarget.WeightSuccess = true;
                                    }
                                }
                                else
                                {
                                    // Failing any of the checks above zeroes the result instead of
                                    // keeping the previous poll's weight.
                                    WeightDataTarget.ProductsWeight = 0;
                                    WeightDataTarget.WeightSuccess = false;
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            WeightDataTarget.ProductsWeight = 0;
                            WeightDataTarget.WeightSuccess = false;
                            Log4NetService.NotesToFile2("「获取电子秤异常」" + ex.Message);
                        }
                        break;
                    }
                case "艾创ISmartEvo电子秤":
                    {
                        try
                        {
                            allValue = "0.       0E";
                            weight = 0;
                            // The buffer is sized by this placeholder, as in the branch above.
                            byte[] allvaluebyte = System.Text.Encoding.Default.GetBytes(allValue);
                            ret = ReadISmartEvoWeight(allvaluebyte);
                            allValue = Encoding.Default.GetString(allvaluebyte);
                            Log4NetService.NotesToFile3("「重量」" + allValue + "|返回值" + ret.ToString(), ElecParam.ElecComLog);
                            result = 0;
                            if (!string.IsNullOrWhiteSpace(allValue))
                            {
                                // result is set to 1 instead of being read from the reply, so only
                                // the return code and the "kg" test decide acceptance.
                                result = 1;

                                if (ret == 240 && result % 2 == 1 && allValue.IndexOf("kg") > 0)
                                {
                                    // The same seven-character slice after the first character
                                    // holds the kilogram value.
                                    if (decimal.TryParse(allValue.Substring(1, 7), out weight))
                                    {
                                        WeightDataTarget.ProductsWeight = Math.Round(weight, 3);
                                        WeightDataTarget.WeightSuccess = true;
                                    }
                                }
                                else
                                {
                                    WeightDataTarget.ProductsWeight = 0;
                                    WeightDataTarget.WeightSuccess = false;
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            WeightDataTarget.ProductsWeight = 0;
                            WeightDataTarget.WeightSuccess = false;
                            Log4NetService.NotesToFile2("「获取电子秤异常」" + ex.Message);
                        }
                        break;
                    }
                case "柯托ACS373电子秤":
                    {
                        try
                        {
                            allValue = "0.       0E";
                            weight = 0;
                            byte[] allvaluebyte = System.Text.Encoding.Default.GetBytes(allValue.PadRight(18));
                            // The driver receives a length together with the buffer. Parsing then
                            // follows the same status-digit, return-code and "kg" rules as the
                            // other branches that accept code 240.
                            ret = ReadACS373Weight(allvaluebyte, 18);
                            allValue = Encoding.Default.GetString(allvaluebyte);
                            Log4NetService.NotesToFile2("「重量」" + allValue);
                            result = 0;
                            if (!string.IsNullOrWhiteSpace(allValue))
                            {
                                // A non-digit first character throws, and the catch reports a zero
                                // reading.
                                result = int.Parse(allValue.Substring(0, 1));

                                if (ret == 240 && result % 2 == 1 && allValue.IndexOf("kg") > 0)
                                {
                                    if (decimal.TryParse(allValue.Substring(1, 7), out weight))
                                    {
                                        WeightDataTarget.ProductsWeight = Math.Round(weight, 3);
                                        WeightDataTarget.WeightSuccess = true;
                                    }
                                }
                                else
                                {
                                    WeightDataTarget.ProductsWeight = 0;
                                    WeightDataTarget.WeightSuccess = false;
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            WeightDataTarget.ProductsWeight = 0;
                            WeightDataTarget.WeightSuccess = false;
                            Log4NetService.NotesToFile2("「获取电子秤异常」" + ex.Message);
                        }
                        break;
                    }
                case "精慧达JHD06C电子秤":
                    {
                        try
                        {
                            allValue = "";
                            weight = 0;
                            // The StringBuilder capacity is the space the native call may write
                            // the result into.
                            StringBuilder strWeight = new StringBuilder(1024);
                            // A zero return means no result, and WeightDataTarget is then left as
                            // it was on the previous poll.
                            if (OPO_GetResult(strWeight) != 0)
                            {
                                allValue = strWeight.ToString();
                                // The reply is comma-separated, and the weight is the fifth field.
                                var valueArry = allValue.Split(',');

                                // At least six fields are required. A reply such as
                                // "a,b,c,d,1.250,f" gives 1.250 from index 4.
                                if (valueArry.Count() > 5)
                                {
                                    Log4NetService.NotesToFile2("「重量」" + valueArry[4]);
                                    if (decimal.TryParse(valueArry[4], out weight))
                                    {
                                        WeightDataTarget.ProductsWeight = Math.Round(weight, 3);
                                        WeightDataTarget.WeightSuccess = true;
                                    }
                                }
                                else
                                {
                                    // A reply with too few fields reports zero instead of keeping
                                    // an earlier weight.
                                    WeightDataTarget.ProductsWeight = 0;
                                    WeightDataTarget.WeightSuccess = false;
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            WeightDataTarget.ProductsWeight = 0;
                            WeightDataTarget.WeightSuccess = false;
                            Log4NetService.NotesToFile2("「获取电子秤异常」" + ex.Message);
                        }
                        break;
                    }

                case "使用积慧达手机耳机串口":
                    {
                        allValue = "";
                        weight = 0;
                        try
                        {
                            // A twelve-character placeholder sizes the buffer and is compared with
                            // the decoded reply below to see whether the driver wrote anything.
                            allValue = "0.        0E";

                            weight = 0;
                            byte[] allvaluebyte = System.Text.Encoding.Default.GetBytes(allValue);

                            // Uses the same reader and buffer as the "=" flag branch earlier.
                            ret = LFread_standard(allvaluebyte);
                            allValue = Encoding.Default.GetString(allvaluebyte);

                            // Characters 1 to 6 hold the number and character 0 holds the status
                            // flag. Decoded text shorter than seven characters makes Substring
                            // throw, which the catch turns into a zero reading.
                            string weightText = allValue.Substring(1, 6);
                            string statusFlag = allValue.Substring(0, 1);

                            Log4NetService.NotesToFile3("「重量」" + allValue, ElecParam.ElecComLog);

                            // The "=" flag marks a stable reading. Any other flag with changed
                            // text gives an unstable weight, and unchanged placeholder text
                            // updates nothing.
                            if(statusFlag=="=")
                            {
                                if (decimal.TryParse(weightText, out weight))
                                {
                                    WeightDataTarget.ProductsWeight = Math.Round(weight, 3);
                                    WeightDataTarget.WeightSuccess = true;
                                }

                            }
                            else if(allValue != "0.        0E")
                            {
                                if (decimal.TryParse(weightText, out weight))
                                {
                                    // The weight is shown but not marked successful, so callers
                                    // can display it while waiting for the stable flag.
                                    WeightDataTarget.ProductsWeight = Math.Round(weight, 3);
                                    WeightDataTarget.WeightSuccess = false;
                                }
                                else
                                {
                                    WeightDataTarget.ProductsWeight = 0;
                                    WeightDataTarget.WeightSuccess = false;
                                }

                            }
                       
                        }
                        catch (Exception ex)
                        {
                            WeightDataTarget.ProductsWeight = 0;
                            WeightDataTarget.WeightSuccess = false;
                            Log4NetService.NotesToFile3("「获取电子秤异常」" + ex.Message, ElecParam.ElecComLog);
                        }

                        break;
                    }


                default:
                    {
                        // Unrecognised scale names read nothing, and the returned object keeps the
                        // previous poll's values.
                        allValue = "";
                        break;
                    }
            }

            // Logged before unit conversion, so the log always shows kilograms.
            if (WeightDataTarget.WeightSuccess)
            {
                Log4NetService.NotesToFile2("「成功获取称重」" + WeightDataTarget.ProductsWeight.ToString());
            }


            lastKgWeight = WeightDataTarget.ProductsWeight;
            // Every branch produces kilograms. For names containing "jin", 斤 doubles the value (1
            // kg = 2 jin) and 克 multiplies by 1000, so 1.25 kg becomes 2.5 jin or 1250 g.
            if (ElecParam.ElecName.Contains("jin"))
            {
                if (ElecParam.WeightUnit == "斤")
                {
                    WeightDataTarget.ProductsWeight = WeightDataTarget.ProductsWeight * 2;
                }
                else if (ElecParam.WeightUnit == "克")
                {
                    WeightDataTarget.ProductsWeight = WeightDataTarget.ProductsWeight * 1000;
                }
            }
            else if (ElecParam.WeightUnit == "斤")
            {
                // For all other names only 斤 converts, by doubling. Any other unit, 克 included,
                // leaves the value in kilograms.
                WeightDataTarget.ProductsWeight = WeightDataTarget.ProductsWeight * 2;
            }

            // The unit in force is published so that other code reading the returned weight knows
            // which unit it is in.
            lastUnitWeight = WeightDataTarget.ProductsWeight;
            CommBusiness.GlobalCurrWeightUnit = ElecParam.WeightUnit;

            // The same shared instance is returned on every call. Callers holding an earlier
            // reference see it change on the next poll.
            return WeightDataTarget;
        }

    }
}
