/*
 * Sorts a scanned code into payment code, WeChat member code, BarCode or ProductCode, and checks
 * whether a label prefix would clash with reserved prefixes. GetCodeType tests in a fixed order:
 * payment patterns first, then the member-code shape, then codes starting with the configured
 * label header. For those labelled codes, an embedded item number is looked up through the product
 * service.
 */
using ComBusinessLayer.IBaseBusiness;
using Models;
using System;
using System.Text.RegularExpressions;

namespace ComBusinessLayer.BaseBusiness
{
    /// <summary>
    /// 条码业务
    /// </summary>
    public class BarCodeBusiness : IBarCodeBusiness
    {
        /// <summary>
        /// Used only by GetCodeType to look up the item number cut out of a labelled code.
        /// </summary>
        IProductBusiness productBusiness = new ProductBusiness();

        /// <summary>
        /// 判断条码是否为支付码
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        private bool IsPayCode(string code)
        {
            //微信条码，支付宝条码
            if (Regex.IsMatch(code, @"^1[0-4]\d{16}$"))
            {
                return true;
            }
            // Both patterns need exactly 18 digits; the first accepts a leading 10 to 14, this one
            // 25 to 29.
            if (Regex.IsMatch(code, @"^2[5-9]\d{16}$"))
            {
                return true;
            }
            if (IsUnionPayBarCode(code))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 是否为银联支付码
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        public bool IsUnionPayBarCode(string code)
        {
            // Only the leading 62 and a length of at least 18 are checked; the remaining
            // characters may be anything.
            if (code.StartsWith("62") && code.Length >= 18)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns 0 when the prefix can be used, otherwise the code of the first failed check: -6
        /// for a non-digit, -1 for more than two characters, -2 for a reserved two-digit start, -4
        /// for a start of 5, -5 for 9, and -7 for 07.
        /// </summary>
        public int iSaveBarCodeIdFlag(string sPreStr)
        {
            #region 验证数据
            if (!System.Text.RegularExpressions.Regex.IsMatch(sPreStr, @"^\d*$"))
            {
                return -6;
            }
            if (sPreStr.Length > 2)
            {
                return -1;
            }
            // Runs before the single-digit rules, so 55 returns -2 while 57 falls through to -4; a
            // lone 1 does not match, because each alternative needs two digits.
            if (Regex.IsMatch(sPreStr, @"^(1[0-4]|2[5-9]|3[0-5]|62|5[5-6]|51|0[0-5])\d*$"))
            {
                return -2;
            }
            if (Regex.IsMatch(sPreStr, @"^((2[0-4]|36)|((4[0-2]|44)[26-89])|5[0-5]|00)\d$"))
            {
                return -3;
            }
            if (sPreStr.StartsWith("5"))
            {
                return -4;
            }
            if (sPreStr.StartsWith("9"))
            {
                return -5;
            }
            if (sPreStr.StartsWith("07"))
            {
                return -7;
            }
            return 0;
            #endregion
        }

        /// <summary>
        /// 判断条码类型
        /// </summary>
        /// <param name="Code"></param>
        /// <returns></returns>
        public EnumBarcode GetCodeType(string Code)
        {
            EnumBarcode result = EnumBarcode.None;
            if (!string.IsNullOrWhiteSpace(Code))
            {
                //是否为支付条码
                var sIDStr = Constants.BarcodDisPlayHeader;
                // A code that begins with the label header is never a payment code, even when it
                // fits a payment pattern.
                if (IsPayCode(Code) && (!Code.StartsWith(sIDStr)))
                {
                    result = EnumBarcode.PayCode;
                }
                else if (IsWxMemberCode(Code))
                {
                    result = EnumBarcode.WXMemberCode;
                }
                else
                {
                    if (!string.IsNullOrWhiteSpace(sIDStr))
                    {
                        if (Code.StartsWith(sIDStr))
                        {
                            // Only 13- or 18-character labelled codes are looked up, using the
                            // five characters right after the header as the item barcode.
                            if (Code.Length == 13 || Code.Length == 18)
                            {
                                var sStr = Code.Substring(sIDStr.Length, 5);
                                // An item number with no matching product yields ProductCode; a
                                // known one yields BarCode.
                                if (productBusiness.QueryProductByBarcode(sStr) == null)
                                {
                                    result = EnumBarcode.ProductCode;
                                }
                                else
                                {
                                    result = EnumBarcode.BarCode;
                                }
                            }
                            else
                            {
                                result = EnumBarcode.ProductCode;
                            }
                        }
                        else
                        {
                            result = EnumBarcode.ProductCode;
                        }
                    }
                    else
                    {
                        result = EnumBarcode.ProductCode;
                    }
                }
            }
            else
            {
                //条码无效
                result = EnumBarcode.None;
            }
            return result;
        }

        /// <summary>
        /// 判断条码是否为微信会员码
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        private bool IsWxMemberCode(string code)
        {
            // Member codes are recognised only by a length of 16 and the fixed four-digit start
            // below.
            if (code.Length == 16 && code.StartsWith("9575"))
            {
                return true;
            }
            return false;
        }

    }
}
