/*
 * Classifies scanned code strings. GetCodeType tests a code in a fixed order: payment codes first,
 * then WeChat member codes, then codes under the watermark prefix, and treats everything else as a
 * product code. For watermark-prefixed codes it asks the product layer whether an embedded
 * five-character code is a known product barcode. iSaveBarCodeIdFlag separately grades a short
 * prefix string, returning 0 when the prefix is accepted and a different negative number for each
 * rejected pattern.
 */
using ComBusinessLayer.IBaseBusiness;
using SeviceLayer;
using System;
using System.Text.RegularExpressions;
using System.Windows;
using static ComBusinessLayer.CommBusiness;

namespace ComBusinessLayer.BaseBusiness
{
    /// <summary>
    /// 条码业务
    /// </summary>
    public class BarCodeBusiness : IBarCodeBusiness
    {
        /// <summary>
        /// A product service created per instance, used only for the barcode lookup in GetCodeType.
        /// </summary>
        IProductBusiness productBusiness = new ProductBusiness();

        #region 判断条码类型


        /// <summary>
        /// Checks run in order and the first match wins. The digits-only pattern also accepts an
        /// empty string, which falls through to 0, and a null argument makes Regex.IsMatch throw.
        /// For example, "05" and "22" return 0, "20" returns -2 and "123" returns -1.
        /// </summary>
        public int iSaveBarCodeIdFlag(string sPreStr)
        {
            //如果合法返回 整数表示合法
            //小于0 表示非法             
            if (!Regex.IsMatch(sPreStr, "^[0-9]*$"))
            {
                return -6;
            }

            if (sPreStr.Length > 2)
            {
                return -1;
            }

            if (Regex.IsMatch(sPreStr, "^2[0-1]$"))
            {
                return -2;
            }

            ///不属于价签前缀条码 33年份 同意写死
            if (Regex.IsMatch(sPreStr, "^33$"))
            {
                return -3;
            }

            ///条码后缀 -901   0完全更新  -9001  会员数据更新
            if (sPreStr.StartsWith("-90"))
            {
                return -4;
            }

            //云点餐消息格式 =0-800-08-2000009266-提交订单操作:2000009266,桌号:800     -0-800-09-136,台桌菜品更新:136,200*有点业务出现-0-80
            if (sPreStr.StartsWith("-0"))
            {
                return -5;
            }

            ///水印单据条码 0-11-1-1232-  
            if (sPreStr.StartsWith("1"))
            {
                // Any remaining prefix of one or two digits that starts with 1, such as "1" or
                // "15", is rejected here.
                return -7;
            }

            return 0;
        }


        /// <summary>
        /// 获取条码类型
        /// </summary>
        /// <param name="Code">条码</param>
        /// <returns>条码类型</returns>
        public EnumBarcode GetCodeType(string Code)
        {
            EnumBarcode res = EnumBarcode.None;
            if (!string.IsNullOrWhiteSpace(Code))
            {
                //水印照片前缀 110102
                string sWatermarkHead = Constants.SaveBarCodeHeardFlag;

                //学校支付码
                if (IsSchoolPayBarCode(Code) && !Code.StartsWith(sWatermarkHead))
                {
                    // A code that begins with the watermark prefix is not classified as a payment
                    // code here, even if it matches a payment pattern.
                    res = EnumBarcode.PayCode;
                }
                else if (IsWXMemberCode(Code)) //微信会员码
                {
                    res = EnumBarcode.WXMemberCode;
                }
                else
                {
                    //以桌号信息开头并且长度等于13或者18的为桌台条码
                    if (!string.IsNullOrWhiteSpace(sWatermarkHead) && Code.StartsWith(sWatermarkHead) && (Code.Length == 13 || Code.Length == 18))
                    {
                        // Only 13- or 18-character codes under the prefix reach here. The five
                        // characters right after the prefix are looked up as a product barcode; a
                        // miss gives ProductCode and a hit gives BarCode.
                        if (productBusiness.QueryProductByBarcode(Code.Substring(sWatermarkHead.Length, 5)) == null)
                        {
                            //削价码-可以扫描条码，那么input传过来的就是纯菜品码
                            res = EnumBarcode.ProductCode;
                        }
                        else
                        {
                            res = EnumBarcode.BarCode;
                        }
                    }
                    else  //其他条码皆认为是菜品条码
                    {
                        // Anything not matched above, including watermark-prefixed codes of other
                        // lengths, counts as a product code.
                        res = EnumBarcode.ProductCode;
                    }
                }
            }
            else
            {
                res = EnumBarcode.None;
            }

            return res;
        }

        /// <summary>
        /// 是否是支付码
        /// </summary>
        /// <param name="code">条码</param>
        /// <returns>是否</returns>
        private bool IsSchoolPayBarCode(string code)
        {
            //科技园支付码
            if (Regex.IsMatch(code, "^" + Constants.BarcodeSchoolPayHead + "[0-9]{" + Constants.BarcodeSchoolPayCodelength + "}$"))
            {
                // Each prefix constant goes into the pattern as regex text and must be followed by
                // exactly the configured number of digits, with nothing after them.
                return true;
            }

            //第三方支付码
            if (Regex.IsMatch(code, "^" + Constants.BarcodeYuanMaiPayHead + "[0-9]{" + Constants.BarcodeYuanMaiPayCodelength + "}$"))
            {
                return true;
            }

            // Union-pay detection checks only the prefix and the length, not whether the
            // characters are digits.
            if (IsUnionPayBarCode(code))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// 是否是银联码 根据读一卡通的风格 网上之前取的前缀62.搜了下网上好多是6228加14位银行卡号的形式，有23,24位的也有的。用62能兼容
        /// 我看原商米领取也未区分厂商，先兼容这两种格式
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        public bool IsUnionPayBarCode(string code)
        {
            // Any string of at least 18 characters that starts with "62" qualifies, for example 62
            // followed by 16 digits, and a null code throws.
            if (code.StartsWith("62") && code.Length >= 18)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// 是否是微信会员码 m开头，长度为16
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        private bool IsWXMemberCode(string code)
        {
            // The code must be exactly 16 characters and begin with a lowercase m; the other 15
            // characters are not checked.
            if (code.Length == 16 && code.StartsWith("m"))
            {
                return true;
            }

            return false;
        }
        #endregion
    }
}
