/*
 * Classifies a scanned string as a payment code, a WeChat member code, an in-store label code or a
 * plain product code. GetCodeType tests in a fixed order. Payment-code prefixes come first unless
 * the string starts with Constants.MakeCodeID, then the 16-digit member code, then
 * MakeCodeID-prefixed codes of length 13 or 18, which are settled by a product lookup. Anything
 * else counts as a product code. iSaveBarCodeIdFlag separately checks a member-code prefix and
 * returns 0 or a negative error number.
 */
using ComBusinessLayer.IBaseBusiness;
using Models.DBModels;
using SeviceLayer;
using SeviceLayer.DbService;
using System;
using System.Text.RegularExpressions;

namespace ComBusinessLayer.BaseBusiness
{
    public class BarCodeBusiness : IBarCodeBusiness
    {

        /// <summary>
        /// Each instance creates its own product lookup, and only the label-code branch of
        /// GetCodeType uses it.
        /// </summary>
        IProductBusiness productBusiness = new ProductBusiness();


        public bool IsUnionPayBarCode(string code)
        {
            // A null code throws here; callers pass only non-blank strings through GetCodeType.
            if (code.StartsWith("99") && code.Length >= 18)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 支付码
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        private bool IsPayCode(string code)
        {
            //微信支付
            if (Regex.IsMatch(code, @"^(10|11|12|13|14|15)\d{16}"))
            {
                return true;
            }
            //支付宝支付
            if (Regex.IsMatch(code, @"^(25|26|27|28|29|30)\d{14,22}"))
            {
                return true;
            }
            // Both patterns above anchor only the start, so trailing characters still match.
            // Prefixes 10–15 need at least 16 more digits and prefixes 25–30 need at least 14,
            // before the union-pay prefix rule is tried.
            if (IsUnionPayBarCode(code))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 微信会员码
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        private bool IsWXMemberCode(string code)
        {
            //微信会员码16位 看到的文档 以49开头
            if (code.Length == 16 && code.StartsWith("49"))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 识别会员码的前两位
        /// </summary>
        /// <returns>
        /// 0:表示识别完成
        /// 负数:识别有误
        /// </returns>
        public int iSaveBarCodeIdFlag(string sPreStr)
        {
            // Order matters: anything other than one to three digits gives -6, three digits give
            // -1, one digit gives -2, and a leading zero gives -3.
            if (!Regex.IsMatch(sPreStr, @"^\d{1,3}$"))
            {
                return -6;
            }
            else if (sPreStr.Length > 2)
            {
                return -1;
            }
            else if (Regex.IsMatch(sPreStr, @"^\d{1}$"))
            {
                return -2;
            }
            else if (Regex.IsMatch(sPreStr, @"^0\d{1}$"))
            {
                return -3;
            }
            else if (sPreStr.StartsWith("600"))
            {
                return -4;
            }
            else if (sPreStr.StartsWith("601"))
            {
                return -5;
            }
            else if (sPreStr.StartsWith("93"))
            {
                // Among two-digit prefixes only "93" is rejected, so "20" returns 0 and "93"
                // returns -7.
                return -7;
            }
            else
            {
                return 0;
            }
        }


        public EnumBarcode GetCodeType(string Code)
        {
            EnumBarcode barcodetype = EnumBarcode.None;
            // Null, empty or whitespace input is reported as None without any matching.
            if (!string.IsNullOrWhiteSpace(Code))
            {
                string barcode = Constants.MakeCodeID;
                // Excluding the MakeCodeID prefix stops an in-store label whose prefix overlaps a
                // payment prefix from being sent to payment.
                if (IsPayCode(Code) && !Code.StartsWith(barcode))
                {
                    barcodetype = EnumBarcode.PayCode;
                }
                else if (IsWXMemberCode(Code))
                {
                    barcodetype = EnumBarcode.WXMemberCode;
                }
                else if (!string.IsNullOrWhiteSpace(barcode) && Code.StartsWith(barcode) && (Code.Length == 13 || Code.Length == 18))
                {
                    //实际长度是18位 去掉标识位后3位取商品条码
                    string barcode2 = Code.Substring(barcode.Length, 5);
                    // 有的商家里面是5位的也是18位，这个代码改写为下 只要对应的商品的5位码的商品有的情况就判断属于内部自编码
                    var preproduct = productBusiness.QueryProductByBarcode(barcode2);
                    // The five characters after the prefix are looked up as a product barcode.
                    // With no match the whole scan is treated as a product code; with a match it
                    // is an in-store label (BarCode).
                    if (preproduct == null)
                    {
                        barcodetype = EnumBarcode.ProductCode;
                    }
                    else
                    {
                        barcodetype = EnumBarcode.BarCode;
                    }
                }
                else
                {
                    // Every string that passes none of the earlier tests falls back to a product
                    // code.
                    barcodetype = EnumBarcode.ProductCode;
                }
            }
            else
            {
                barcodetype = EnumBarcode.None;
            }
            return barcodetype;
        }
    }
}
