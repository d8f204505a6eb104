/*
 * Talks to a payment gateway for the checkout: it creates QR-code orders, charges scanned customer
 * barcodes, polls order status, refunds and checks refunds, and closes orders, all from one static
 * class. Each request fills a key/value dictionary with a random nonce_str and signs it with
 * CreateDigest using the decoded terminal key. The key-sorted copy is then posted to LeshaURI,
 * which InitServeType may first replace with a configured URL. Replies are XML whose first node
 * must carry return_code and result_code of "0" before result fields are read, and status 2
 * replies to charges and queries are checked by CheckReturnSign. Terminal serial, key, shop id and
 * gateway URLs are cached in static fields on first read, and PayBarcode records its generated
 * order id for GetClientSNNew. Barcode charges run on a background worker behind a modal wait
 * dialog, and optional goods details are serialized to JSON with Newtonsoft.Json.
 */
using ComBusinessLayer.IBaseBusiness;
using Models.DBModels;
using SeviceLayer;
using System.Collections.Generic;
using System;
using System.Linq;
using System.Text;
using System.Security.Cryptography;
using Models.DtoModels;
using Models.PayModels;
using System.Collections.ObjectModel;
using System.Xml;
using Newtonsoft.Json;
using SeviceLayer.ServiceHelper;
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.WebApiBusiness;
using System.Windows;

namespace ComBusinessLayer.BaseBusiness
{
    /// <summary>
    /// Every member is static, so the cached fields below are shared by all callers in the process
    /// and the shown code never clears them.
    /// </summary>
    public class LeshuaBusiness
    {
        /// <summary>
        /// Endpoint that every request in this class posts to, read at call time; it keeps this
        /// default until InitServeType assigns one of the three configurable URLs.
        /// </summary>
        public static string LeshaURI = "https://exp.lepos.com/lepos/agent_interface/barcodePay.api";//交易收银
        //付款网关
        public static string LeshaURI_CT = "https://exp.lepos.com/lepos/api/barcodePay.api";
        //移动网关
        public static string LeshaURI_MOB = "https://pfexp.lepos.com/lepos/agent_interface/barcodePay.api";
        //云网关
        public static string LeshaURI_CNC = "https://api3.lepos.cn/lepos/agent_interface/barcodePay.api";

        /// <summary>
        /// Sent as notify_url in both the QR-code and barcode requests, so it is also part of their
        /// signed digest.
        /// </summary>
        public static string notify_url = @"http://pos-notify.example:8081";


        public static string WeiChat = "WECHAT";
        public static string Alipay = "ALIPAY";

        #region 获取支付URL地址
        /// <summary>
        /// 加密终端密钥
        /// </summary>
        /// <param name="model"></param>
        public static void encryptTerminalKey(sys_store model)
        {
            // A null model is ignored and nothing is logged.
            if (model != null)
            {
                // Only pay type 2 with a non-blank key of exactly 32 characters is transformed; a
                // key of any other length is left as stored.
                if (model.paytype == 2 && !string.IsNullOrWhiteSpace(model.terminalkey)
                    && model.terminalkey.Length == 32)
                {
                    // The "##" prefix marks the value as encrypted: GetTerminalKey looks for this
                    // prefix plus a length over 32, strips the two characters and decrypts with
                    // the same terminalKeySecret, so both sides must use the same secret.
                    model.terminalkey = "##" + EncryptionUtils.MD5Encrypt(model.terminalkey, terminalKeySecret).ToLower();
                    // Logs only a fixed marker, never the key itself.
                    Log4NetService.NotesToFile($"encryptTerminalKey_2");
                }
            }
        }

        /// <summary>
        /// Caches for the configured gateway URLs; once a value is stored, the parameter table is
        /// not read again for the life of the process.
        /// </summary>
        public static string lepospayurl1 = null;
        public static string lepospayurl2 = null;
        public static string lepospayurl3 = null;
        public static string GetLePosPayURL1()
        {
            // The lookup runs only while the cache is blank, and the fallback below always fills
            // it, so the parameter table is queried at most once per process.
            if (string.IsNullOrWhiteSpace(lepospayurl1))
            {
                t_bi_parameter paramModel = paramBusiness.GetParameter(0, Constants.LePosPayURL1, "");
                if (paramModel != null)
                {
                    lepospayurl1 = paramModel.value;
                }
            }
            // Covers both a missing parameter row and a row whose value is blank.
            if (string.IsNullOrWhiteSpace(lepospayurl1))
            {
                lepospayurl1 = LeshuaBusiness.LeshaURI_CT;
            }
            return lepospayurl1;
        }
        public static string GetLePosPayURL2()
        {
            // Same read-once pattern as GetLePosPayURL1, with the second parameter key and its own
            // fallback.
            if (string.IsNullOrWhiteSpace(lepospayurl2))
            {
                t_bi_parameter paramModel = paramBusiness.GetParameter(0, Constants.LePosPayURL2, "");
                if (paramModel != null)
                {
                    lepospayurl2 = paramModel.value;
                }
            }
            if (string.IsNullOrWhiteSpace(lepospayurl2))
            {
                lepospayurl2 = LeshuaBusiness.LeshaURI_MOB;
            }
            return lepospayurl2;
        }
        public static string GetLePosPayURL3()
        {
            // Same read-once pattern as GetLePosPayURL1, with the third parameter key and its own
            // fallback.
            if (string.IsNullOrWhiteSpace(lepospayurl3))
            {
                t_bi_parameter paramModel = paramBusiness.GetParameter(0, Constants.LePosPayURL3, "");
                if (paramModel != null)
                {
                    lepospayurl3 = paramModel.value;
                }
            }
            if (string.IsNullOrWhiteSpace(lepospayurl3))
            {
                lepospayurl3 = LeshuaBusiness.LeshaURI_CNC;
            }
            return lepospayurl3;
        }
        #endregion

        #region 配置乐刷服务器地址
        /// <summary>
        /// 初始化乐刷URL
        /// </summary>
        public static void InitServeType()
        {

            // With no server type configured, or a type matching none of the three constants,
            // LeshaURI keeps its current value; this must run before the first request for the
            // configured URL to take effect.
            if (!string.IsNullOrWhiteSpace(CommBusiness.systemParam.LeShuaServerType))
            {
                string st = CommBusiness.systemParam.LeShuaServerType;
                switch (st)
                {
                    case Constants.LePosPayURL1_Type:
                        LeshaURI = GetLePosPayURL1();
                        break;
                    case Constants.LePosPayURL2_Type:
                        LeshaURI = GetLePosPayURL2();
                        break;
                    case Constants.LePosPayURL3_Type:
                        LeshaURI = GetLePosPayURL3();
                        break;
                    default:
                        break;
                }
            }
        }
        #endregion

        #region 公共方法
        /// <summary>
        /// 获取硬件终端机SN
        /// </summary>
        /// <returns></returns>
        private static string terminalSN = null;
        private static string GetTerminalSN()
        {
            // The serial is cached once non-blank: the hardware serial is tried first, then the
            // store's configured terminalsn; if both are blank the lookup repeats on the next
            // call.
            if (string.IsNullOrWhiteSpace(terminalSN))
            {
                //硬件终端机SN
                terminalSN = ParameterManager.GetMachTerminalSNLeshua();
                //系统终端机SN
                if (string.IsNullOrWhiteSpace(terminalSN))
                {
                    // All public callers reach this inside their try block, so a null StoreInfo
                    // surfaces as the result's Message instead of escaping.
                    terminalSN = CommBusiness.systemParam.StoreInfo.terminalsn;
                }
            }
            return terminalSN;
        }
        private static string terminalKey = null;
        /// <summary>
        /// 获取（解码）终端秘钥
        /// </summary>
        /// <returns></returns>
        private static string GetTerminalKey()
        {
            // The decoded key is cached, so a key changed in StoreInfo after the first request is
            // not used until the process restarts.
            if (string.IsNullOrWhiteSpace(terminalKey))
            {
                terminalKey = CommBusiness.systemParam.StoreInfo.terminalkey;
                // Only a value that starts with "##" and is longer than 32 characters is treated
                // as encrypted; a plain 32-character key fails the length test and is used
                // directly in digests.
                if (!string.IsNullOrWhiteSpace(terminalKey)
                    && terminalKey.StartsWith("##") && terminalKey.Length > 32)
                {
                    // Substring from index 2 drops only the two marker characters before
                    // decrypting with the shared terminalKeySecret.
                    terminalKey = EncryptionUtils.MD5Decrypt(terminalKey.Substring(2, terminalKey.Length - 2), terminalKeySecret);
                    Log4NetService.NotesToFile($"GetTerminalKey_2");
                }
            }
            return terminalKey;
        }
        /// <summary>
        /// Set by PayBarcode to the suffixed order id before its request is sent, so it holds the
        /// last generated id even when that charge failed; the next barcode charge overwrites it.
        /// </summary>
        private static string clientSNNew = null;

        /// <summary>
        /// 退换货时退款重新生成新订单前获取上一次barcodePay生成的newOrder.third_order_id
        /// </summary>
        /// <returns></returns>
        public static string GetClientSNNew()
        {
            return clientSNNew;
        }


        /// <summary>
        /// Used only by the GetLePosPayURL readers to fetch parameter rows.
        /// </summary>
        private static ComBusinessLayer.IBaseBusiness.IParamBusiness paramBusiness = new ParamBusiness();

        /// <summary>
        /// 第三方交易接口
        /// </summary>
        /// <returns></returns>
        private static string GetAccept()
        {
            // The store's accept value is converted to text for the accept request field.
            return CommBusiness.systemParam.StoreInfo.accept.ToString();
        }

        /// <summary>
        /// 参数排序
        /// </summary>
        /// <param name="a"></param>
        /// <returns></returns>
        private static Dictionary<string, string> SortParams(Dictionary<string, string> a)
        {
            // Builds a new dictionary by adding entries in ascending key order with the default
            // string comparer, leaving the input unchanged; keys are already unique, so
            // ToDictionary cannot hit a duplicate.
            return a.OrderBy(p => p.Key).ToDictionary(p => p.Key, o => o.Value);
        }

        /// <summary>
        /// 将字典转换为 Key1=Value1&Key2=Value2 的格式
        /// </summary>
        /// <param name="a">字典参数</param>
        /// <returns>拼接后的字符串</returns>
        private static string JoinParams(Dictionary<string, string> a)
        {
            // Keys and values are joined without any escaping; in the shown code the result is
            // used only for log lines, and an empty dictionary gives an empty string.
            StringBuilder sb = new StringBuilder();
            foreach (var item in a)
            {
                // 拼接 key=value&
                sb.Append(item.Key + "=" + item.Value + "&");
            }
            // 去掉最后一位的 &
            return sb.ToString().TrimEnd('&');
        }

        /// <summary>
        /// 数字签名生成
        /// </summary>
        /// <param name="a"></param>
        /// <returns></returns>
        private static string CreateDigest(Dictionary<string, string> a)
        {
            // Uses the same default string ordering as SortParams, so the signed string follows
            // the same key order as the posted copy.
            IOrderedEnumerable<KeyValuePair<string, string>> dic = a.OrderBy(objDic => objDic.Key);
            StringBuilder sb = new StringBuilder();

            // 拼接参数字符串
            foreach (var item in dic)
            {
                // Every pair ends with '&' and empty values are kept, so a blank client_sn
                // contributes "client_sn=&" to the signed text.
                sb.Append(item.Key + "=" + item.Value + "&");
            }

            // 拼接终端密钥
            string origin = sb.ToString();
            string terminalkey = GetTerminalKey();

            // 生成 MD5 数字签名并返回大写结果
            return EncryptionUtils.Md5(origin + "key=" + terminalkey).ToUpper();
        }



        /// <summary>
        /// 支付方式转换
        /// </summary>
        /// <param name="a"></param>
        /// <returns></returns>
        private static string ConvertPayWay(string a)
        {
            // Maps the four barcode pay-way constants to their plain counterparts; any other
            // value, including null or blank, comes back unchanged, and PayBarcode relies on that
            // to spot a blank pay way.
            switch (a)
            {
                case Constants.PAY_WECHATBARCODE:
                    return Constants.PAY_WECHAT;
                case Constants.PAY_ALIPAYBARCODE:
                    return Constants.PAY_ALIPAY;
                case Constants.PAY_DCPAYBARCODE:
                    return Constants.PAY_DCPAY;
                case Constants.PAY_UNIONPAYBARCODE:
                    return Constants.PAY_UNIONPAY;
                default:
                    return a;
            }
        }

        /// <summary>
        /// 请求超时时间
        /// </summary>
        /// <returns></returns>
        private static int GetRequestTimeout()
        {
            int tmpTimeout = 10;
            // TryParse writes 0 to the out value when parsing fails, which overwrites the 10 set
            // above; the check below restores it. Examples: "30" gives 30, "abc" gives 0 and then
            // 10, "-5" gives 10.
            int.TryParse(CommBusiness.systemParam.WechatPayTimeOut, out tmpTimeout);
            if (tmpTimeout <= 0)
            {
                tmpTimeout = 10;
            }
            return tmpTimeout;
        }

        #endregion

        #region 扫码付款

        /// <summary>
        /// 生成二维码
        /// </summary>
        /// <param name="billno">订单号（开单机，日期，时分秒）</param>
        /// <param name="amount"></param>
        /// <param name="payway"></param>
        /// <returns></returns>
        public static PaymentResult PayQrcode(string billno, string amount, string payway)
        {
            // The result starts as a failure with an empty message; only a reply whose return_code
            // and result_code are both "0" sets Success.
            PaymentResult paymentResult = new PaymentResult();
            paymentResult.Success = false;
            paymentResult.Message = "";
            try
            {
                string tmpTerminalSN = GetTerminalSN();
                // A fresh 32-character nonce_str makes each signed request distinct even when
                // every other field repeats.
                string tmpRandomStr = CommBusiness.GetRandomString(32);
                billno = billno.Replace('-', 'Z');//单据中日期连接符不识别,防止关键字
                // After the replacement above, this added '-' is the only one left. Example:
                // "P1-7" becomes "P1Z7", and at 14:30:05.123 the sent id is "P1Z7-143005123",
                // since hhmmssfff on a TimeSpan prints 24-hour hours.
                billno = billno + "-" + System.DateTime.Now.TimeOfDay.ToString(@"hhmmssfff");

                //生成参数
                Dictionary<string, string> dicParams = new Dictionary<string, string>();
                // The reply to this service_id is read for code_url; the other methods send E1021,
                // E1031, E1013, E1033 and E1041 in the same field.
                dicParams.Add("service_id", "E1011");
                dicParams.Add("pay_type", payway);
                dicParams.Add("terminal_sn", tmpTerminalSN);
                dicParams.Add("client_sn", "");
                dicParams.Add("third_order_id", billno);
                dicParams.Add("total_amount", amount);
                dicParams.Add("currency", "CNY");
                dicParams.Add("notify_url", notify_url);

                // The loopback address "::1" is not reported; any other address goes into reserve
                // and is therefore signed.
                string tmpIpAddress = CommBusiness.GetExternalIPAddress(true);
                if (!tmpIpAddress.Equals("::1"))
                {
                    dicParams.Add("reserve", tmpIpAddress);
                }
                dicParams.Add("accept", "1");
                dicParams.Add("nonce_str", tmpRandomStr);
                dicParams["accept"] = GetAccept();

                // The digest covers every field added so far, so a field added after this line
                // would be posted unsigned.
                string digecontent = CreateDigest(dicParams);
                dicParams.Add("digest", digecontent);

                // The sorted copy is what gets posted; the log line prints the original, which
                // already contains the digest.
                Dictionary<string, string> dicParamsOrder = SortParams(dicParams);
                Log4NetService.NotesToFile($"PayQrcode_请求URL_{LeshaURI}参数：{JoinParams(dicParams)}");

                // Synchronous post with the configured timeout; unlike PayBarcode, no wait dialog
                // is shown.
                string sRet = HttpUtils.httpPost(LeshaURI, dicParamsOrder, GetRequestTimeout());

                Log4NetService.NotesToFile($"PayQrcode_请求URL_返回：{sRet}");

                if (!string.IsNullOrWhiteSpace(sRet))
                {
                    XmlDocument doc = new XmlDocument();
                    doc.LoadXml(sRet);
                    // The first child node of the parsed document is used as the response element.
                    // A missing child element makes SelectSingleNode return null, and the
                    // InnerText access then throws into the catch below.
                    XmlNode responseParamsNode = doc.FirstChild;

                    // return_code reports whether the call itself succeeded and result_code the
                    // business outcome; if either is non-zero, Success stays false and the
                    // gateway's error_msg becomes the message.
                    if (responseParamsNode.SelectSingleNode("return_code").InnerText.Equals("0"))
                    {
                        if (responseParamsNode.SelectSingleNode("result_code").InnerText.Equals("0"))
                        {
                            paymentResult.Success = true;
                            // order_id is the gateway's id, while third_order_id echoes the
                            // suffixed bill number sent above.
                            paymentResult.OrderNo = responseParamsNode.SelectSingleNode("order_id").InnerText;
                            paymentResult.QrCode = responseParamsNode.SelectSingleNode("code_url").InnerText;
                            paymentResult.PaymentNo = responseParamsNode.SelectSingleNode("third_order_id").InnerText;
                            paymentResult.PayWay = ConvertPayWay(payway);
                        }
                        else
                        {
                            paymentResult.Message = responseParamsNode.SelectSingleNode("error_msg").InnerText;
                        }
                    }
                    else
                    {
                        paymentResult.Message = responseParamsNode.SelectSingleNode("error_msg").InnerText;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure, including unparsable XML or a missing node, ends here with Success
                // still false.
                paymentResult.Message = ex.Message;
                Log4NetService.NotesToFile($"PayQrcode_请求异常_{ex.ToString()}");
            }
            // Runs on every path; an empty message stays empty.
            paymentResult.Message = AppendTimeoutInfo(paymentResult.Message);
            return paymentResult;
        }

        /// <summary>
        /// 扫码支付
        /// </summary>
        /// <param name="billno"></param>
        /// <param name="amount"></param>
        /// <param name="auth_code"></param>
        /// <param name="payway"></param>
        /// <returns></returns>
        public static PaymentResult PayBarcode(string billno, string amount, string auth_code, string payway, ObservableCollection<t_sale_detail_tmpDto> detailList)
        {
            PaymentResult paymentResult = new PaymentResult();
            paymentResult.Success = false;
            paymentResult.Message = "";
            try
            {
                string tmpTerminalSN = GetTerminalSN();
                string tmpRandomStr = CommBusiness.GetRandomString(32);

                // Same bill-number transform as PayQrcode: every '-' becomes 'Z', then a
                // time-of-day suffix is added after a single '-'.
                billno = billno.Replace('-', 'Z');//单据中日期连接符不识别,防止关键字
                billno = billno + "-" + System.DateTime.Now.TimeOfDay.ToString(@"hhmmssfff");

                // Recorded before the request is sent, so GetClientSNNew returns this id even if
                // the charge fails or throws.
                clientSNNew = billno;
                ////生成参数
                Dictionary<string, string> dicParams = new Dictionary<string, string>();
                // This service_id also carries auth_code, the code read from the customer's
                // barcode.
                dicParams.Add("service_id", "E1021");
                dicParams.Add("pay_type", payway);
                dicParams.Add("terminal_sn", tmpTerminalSN);
                dicParams.Add("client_sn", "");
                dicParams.Add("third_order_id", billno);
                dicParams.Add("total_amount", amount);
                dicParams.Add("currency", "CNY");
                dicParams.Add("notify_url", notify_url);

                string tmpIpAddress = CommBusiness.GetExternalIPAddress(true);
                if (!tmpIpAddress.Equals("::1"))
                {
                    dicParams.Add("reserve", tmpIpAddress);
                }

                dicParams.Add("accept", "1");
                dicParams.Add("auth_code", auth_code);
                dicParams.Add("nonce_str", tmpRandomStr);
                dicParams["accept"] = GetAccept();
                // extra is a JSON string from GetExtra with the system code, the device address
                // unless it is "::1", and the shop id when known.
                dicParams.Add("extra", GetExtra(tmpIpAddress));

                // Goods detail is attached only for a WeChat barcode charge with uploadWXGoodsFlag
                // "1" and a non-null list; an empty string from GetWXGoodsDetail means no item
                // qualified, and the field is then left out.
                if (payway == Constants.PAY_WECHATBARCODE && CommBusiness.systemParam.uploadWXGoodsFlag == "1"
                     && detailList != null
                     )
                {
                    string strWXGoodsDetail = GetWXGoodsDetail(detailList);
                    if (!string.IsNullOrWhiteSpace(strWXGoodsDetail))
                    {
                        dicParams.Add("fee_detail", strWXGoodsDetail);
                    }
                }
                // Same rule for an Alipay barcode charge, gated by uploadZFBGoodsFlag "1"; the
                // field name differs from the WeChat one.
                if (payway == Constants.PAY_ALIPAYBARCODE && CommBusiness.systemParam.uploadZFBGoodsFlag == "1"
                    && detailList != null)
                {
                    string strZFBGoodsDetail = GetZFBGoodsDetail(detailList);
                    if (!string.IsNullOrWhiteSpace(strZFBGoodsDetail))
                    {
                        dicParams.Add("alipay_goods_detail", strZFBGoodsDetail);
                    }
                }


                // Copy taken before the digest is added and used only for the log line, so the
                // logged text has no digest.
                var dic1 = new Dictionary<string, string>(dicParams);

                // Both goods fields are added before this point, so they are covered by the
                // digest.
                string digecontent = CreateDigest(dicParams);
                dicParams.Add("digest", digecontent);


                Dictionary<string, string> dicParamsOrder = SortParams(dicParams);
                Log4NetService.NotesToFile($"PayBarcode_请求URL_{LeshaURI}参数：" + JoinParams(dic1));

                // HttpRequestLoading waits up to 500 ms and then shows a modal wait dialog;
                // cancelling the dialog returns an empty string, which ends in the empty-reply
                // branch below.
                string sRet = HttpRequestLoading(LeshaURI, dicParamsOrder, ConstantMessages.AliPayingWarning, GetRequestTimeout());

                Log4NetService.NotesToFile($"PayBarcode_返回：{sRet}");
                if (!string.IsNullOrWhiteSpace(sRet))
                {
                    XmlDocument doc = new XmlDocument();
                    doc.LoadXml(sRet);
                    XmlNode responseParamsNode = doc.FirstChild;

                    if (responseParamsNode.SelectSingleNode("return_code").InnerText.Equals("0"))
                    {
                        if (responseParamsNode.SelectSingleNode("result_code").InnerText.Equals("0"))
                        {
                            paymentResult.Success = true;
                            paymentResult.OrderNo = responseParamsNode.SelectSingleNode("order_id").InnerText;
                            paymentResult.PaymentNo = responseParamsNode.SelectSingleNode("third_order_id").InnerText;
                            paymentResult.PayWay = ConvertPayWay(payway);
                            // ConvertPayWay passes a blank pay way through unchanged, so a blank
                            // input is filled from the reply's pay_type when that node exists.
                            if (string.IsNullOrWhiteSpace(paymentResult.PayWay) && responseParamsNode.SelectSingleNode("pay_type") != null)
                            {
                                paymentResult.PayWay = ConvertPayWay(responseParamsNode.SelectSingleNode("pay_type").InnerText);
                            }
                            // ClientSN mirrors the echoed third_order_id so callers can query or
                            // close the same order.
                            paymentResult.ClientSN = paymentResult.PaymentNo;

                            // pay_status is optional here and parsed only when present and
                            // non-blank; a non-numeric value makes Convert.ToInt32 throw into the
                            // generic catch, which sets IsException.
                            if (responseParamsNode.SelectSingleNode("pay_status") != null && !string.IsNullOrWhiteSpace(responseParamsNode.SelectSingleNode("pay_status").InnerText))
                            {
                                paymentResult.LeShuaOrderStatus = Convert.ToInt32(responseParamsNode.SelectSingleNode("pay_status").InnerText);
                                // Only status 2 is signature-checked. A failed check turns the
                                // charge into a failure, and the shared WhechatPayCheckSignSuccess
                                // flag records the outcome either way; other statuses leave the
                                // flag as it was.
                                if (paymentResult.LeShuaOrderStatus == 2)
                                {
                                    if (!CheckReturnSign(doc))
                                    {
                                        paymentResult.Success = false;
                                        paymentResult.Message = "网络支付-验签失败";
                                        CommBusiness.WhechatPayCheckSignSuccess = false;
                                    }
                                    else
                                    {
                                        CommBusiness.WhechatPayCheckSignSuccess = true;
                                    }
                                }
                            }
                            // A successful reply can still carry error_msg, and it is passed on as
                            // the message.
                            if (responseParamsNode.SelectSingleNode("error_msg") != null && !string.IsNullOrWhiteSpace(responseParamsNode.SelectSingleNode("error_msg").InnerText))
                            {
                                paymentResult.Message = responseParamsNode.SelectSingleNode("error_msg").InnerText;
                            }
                            if (responseParamsNode.SelectSingleNode("transaction_id") != null && !string.IsNullOrWhiteSpace(responseParamsNode.SelectSingleNode("transaction_id").InnerText))
                            {
                                paymentResult.wx_transaction_id = responseParamsNode.SelectSingleNode("transaction_id").InnerText;
                            }
                            if (responseParamsNode.SelectSingleNode("sub_merchant_id") != null && !string.IsNullOrWhiteSpace(responseParamsNode.SelectSingleNode("sub_merchant_id").InnerText))
                            {
                                paymentResult.wx_sub_merchant_id = responseParamsNode.SelectSingleNode("sub_merchant_id").InnerText;
                            }
                            if (responseParamsNode.SelectSingleNode("merchant_id") != null && !string.IsNullOrWhiteSpace(responseParamsNode.SelectSingleNode("merchant_id").InnerText))
                            {
                                paymentResult.wx_merchant_id = responseParamsNode.SelectSingleNode("merchant_id").InnerText;
                            }
                            // gzh_openid takes priority over open_id when both are present and
                            // non-blank.
                            if (responseParamsNode.SelectSingleNode("gzh_openid") != null && !string.IsNullOrWhiteSpace(responseParamsNode.SelectSingleNode("gzh_openid").InnerText))
                            {
                                paymentResult.wx_openid = responseParamsNode.SelectSingleNode("gzh_openid").InnerText;
                            }
                            else if (responseParamsNode.SelectSingleNode("open_id") != null && !string.IsNullOrWhiteSpace(responseParamsNode.SelectSingleNode("open_id").InnerText))
                            {
                                paymentResult.wx_openid = responseParamsNode.SelectSingleNode("open_id").InnerText;
                            }
                        }
                        else
                        {
                            // On a business failure the echoed order id is still returned, so the
                            // caller can query or close that order.
                            paymentResult.Message = responseParamsNode.SelectSingleNode("error_msg").InnerText;
                            paymentResult.PaymentNo = responseParamsNode.SelectSingleNode("third_order_id").InnerText;
                            paymentResult.ClientSN = paymentResult.PaymentNo;
                        }
                    }
                    else
                    {
                        paymentResult.Message = responseParamsNode.SelectSingleNode("error_msg").InnerText;
                    }
                }
                else
                {
                    // An empty reply, including one from a cancelled wait dialog, is flagged as a
                    // web exception so the auto-query rule below can apply to it.
                    paymentResult.IsWebException = true;
                    paymentResult.Message = "支付失败";
                }
            }
            catch (System.Net.WebException webEx)
            {
                paymentResult.IsWebException = true;
                paymentResult.Message = webEx.Message;
                // Only name-resolution and connect failures mark the server as unreachable; a
                // timeout or a broken response keeps IsConnectServerFail false.
                if (webEx.Status == System.Net.WebExceptionStatus.NameResolutionFailure || webEx.Status == System.Net.WebExceptionStatus.ConnectFailure)
                {
                    paymentResult.IsConnectServerFail = true;
                }
                Log4NetService.NotesToFile($"PayBarcode_请求异常_{webEx.Status.ToString()}_{webEx.ToString()}");
            }
            catch (Exception ex)
            {
                // Other errors, such as malformed XML, set IsException but not IsWebException, so
                // they never trigger the auto-query rule.
                paymentResult.IsException = true;
                paymentResult.Message = ex.Message;
                Log4NetService.NotesToFile($"PayBarcode_请求异常_{ex.ToString()}");
            }
            // Set on every path: it holds the suffixed id once the suffix step has run, or the raw
            // bill number if an exception came before it.
            paymentResult.ClientSNCheck = billno;
            paymentResult.Message = AppendTimeoutInfo(paymentResult.Message);

            // With WechatPayTimeOutAutoQuery "1", a web failure that did reach the server is
            // reported as a pending success with status 0 and the suffixed id, so the caller polls
            // PayQuery instead of treating the charge as failed. Example: a timeout gives Success
            // true, status 0 and PaymentNo equal to the suffixed bill number; a connect failure
            // stays a failure.
            if (CommBusiness.systemParam.WechatPayTimeOutAutoQuery == "1" && paymentResult.IsWebException && !paymentResult.IsConnectServerFail)
            {
                paymentResult.Success = true;
                paymentResult.LeShuaOrderStatus = 0; //支付中
                paymentResult.PaymentNo = billno; //收款方支付单号
                paymentResult.ClientSN = billno;
            }
            return paymentResult;
        }

        /// <summary>
        /// 查询订单结果
        /// </summary>
        /// <param name="third_order_id"></param>
        /// <returns></returns>
        public static PaymentResult PayQuery(string third_order_id)
        {
            PaymentResult paymentResult = new PaymentResult();
            paymentResult.Success = false;
            paymentResult.Message = "";
            try
            {
                string tmpTerminalSN = GetTerminalSN();
                string tmpRandomStr = CommBusiness.GetRandomString(32);

                Dictionary<string, string> dicParams = new Dictionary<string, string>();
                dicParams.Add("service_id", "E1031");
                dicParams.Add("terminal_sn", tmpTerminalSN);
                // This must be the suffixed id that the charge sent, such as PaymentNo or ClientSN
                // from PayBarcode.
                dicParams.Add("third_order_id", third_order_id);
                dicParams.Add("nonce_str", tmpRandomStr);

                // Copy taken before the digest is added, used only for the log line.
                Dictionary<string, string> tmpDicParams = new Dictionary<string, string>(dicParams);

                string digecontent = CreateDigest(dicParams);
                dicParams.Add("digest", digecontent);

                Dictionary<string, string> dicParamsOrder = SortParams(dicParams);
                Log4NetService.NotesToFile($"PayQuery_请求URL_{LeshaURI}参数：{JoinParams(tmpDicParams)}");

                string sRet = HttpUtils.httpPost(LeshaURI, dicParamsOrder, GetRequestTimeout());

                Log4NetService.NotesToFile($"PayQuery_返回_{sRet}");
                if (!string.IsNullOrWhiteSpace(sRet))
                {
                    XmlDocument doc = new XmlDocument();
                    doc.LoadXml(sRet);
                    XmlNode responseParamsNode = doc.FirstChild;

                    if (responseParamsNode.SelectSingleNode("return_code").InnerText.Equals("0"))
                    {
                        if (responseParamsNode.SelectSingleNode("result_code").InnerText.Equals("0"))
                        {
                            paymentResult.Success = true;
                            // A successful reply must contain pay_status, order_id,
                            // third_order_id, total_amount and pay_type; if any is missing, the
                            // read throws and the catch returns Success false.
                            paymentResult.LeShuaOrderStatus = Convert.ToInt32(responseParamsNode.SelectSingleNode("pay_status").InnerText);
                            paymentResult.OrderNo = responseParamsNode.SelectSingleNode("order_id").InnerText;
                            paymentResult.PaymentNo = responseParamsNode.SelectSingleNode("third_order_id").InnerText;
                            paymentResult.Amount = responseParamsNode.SelectSingleNode("total_amount").InnerText;
                            paymentResult.PayWay = ConvertPayWay(responseParamsNode.SelectSingleNode("pay_type").InnerText);
                            paymentResult.ClientSN = paymentResult.PaymentNo;

                            // error_msg is optional here and is copied even when blank.
                            if (responseParamsNode.SelectSingleNode("error_msg") != null)
                            {
                                paymentResult.Message = responseParamsNode.SelectSingleNode("error_msg").InnerText;
                            }
                            // A status 2 reply whose digest does not match is downgraded to status
                            // 8 with a signature message while Success stays true, so callers must
                            // read LeShuaOrderStatus and not only Success.
                            if (paymentResult.LeShuaOrderStatus == 2)
                            {
                                if (!CheckReturnSign(doc))
                                {
                                    paymentResult.LeShuaOrderStatus = 8;
                                    paymentResult.Message = "网络支付-验签失败";
                                    CommBusiness.WhechatPayCheckSignSuccess = false;
                                }
                                else
                                {
                                    CommBusiness.WhechatPayCheckSignSuccess = true;
                                }
                            }


                            if (responseParamsNode.SelectSingleNode("transaction_id") != null && !string.IsNullOrWhiteSpace(responseParamsNode.SelectSingleNode("transaction_id").InnerText))
                            {
                                paymentResult.wx_transaction_id = responseParamsNode.SelectSingleNode("transaction_id").InnerText;
                            }
                            if (responseParamsNode.SelectSingleNode("sub_merchant_id") != null && !string.IsNullOrWhiteSpace(responseParamsNode.SelectSingleNode("sub_merchant_id").InnerText))
                            {
                                paymentResult.wx_sub_merchant_id = responseParamsNode.SelectSingleNode("sub_merchant_id").InnerText;
                            }
                            if (responseParamsNode.SelectSingleNode("merchant_id") != null && !string.IsNullOrWhiteSpace(responseParamsNode.SelectSingleNode("merchant_id").InnerText))
                            {
                                paymentResult.wx_merchant_id = responseParamsNode.SelectSingleNode("merchant_id").InnerText;
                            }
                            if (responseParamsNode.SelectSingleNode("gzh_openid") != null && !string.IsNullOrWhiteSpace(responseParamsNode.SelectSingleNode("gzh_openid").InnerText))
                            {
                                paymentResult.wx_openid = responseParamsNode.SelectSingleNode("gzh_openid").InnerText;
                            }
                            else if (responseParamsNode.SelectSingleNode("open_id") != null && !string.IsNullOrWhiteSpace(responseParamsNode.SelectSingleNode("open_id").InnerText))
                            {
                                paymentResult.wx_openid = responseParamsNode.SelectSingleNode("open_id").InnerText;
                            }
                        }
                        else
                        {
                            // With an err_code present, the status is set to 8; without one it
                            // keeps its default, and only the message is set.
                            if (responseParamsNode.SelectSingleNode("err_code") != null)
                            {
                                paymentResult.ErrorCode = responseParamsNode.SelectSingleNode("err_code").InnerText;
                                paymentResult.LeShuaOrderStatus = 8;
                            }
                            paymentResult.Message = responseParamsNode.SelectSingleNode("error_msg").InnerText;
                        }
                    }
                    else
                    {
                        paymentResult.Message = responseParamsNode.SelectSingleNode("error_msg").InnerText;
                    }
                }
                else
                {
                    // An empty reply gives a fixed failure message with Success false.
                    paymentResult.Message = "支付失败";
                }

            }
            catch (Exception ex)
            {
                paymentResult.Message = ex.Message;
                Log4NetService.NotesToFile($"PayQuery_请求异常_{ex.ToString()}");
            }
            paymentResult.Message = AppendTimeoutInfo(paymentResult.Message);
            return paymentResult;
        }
        #endregion

        #region 退款
        public static PaymentResult Refund(string third_order_id, string leshua_order_id, string refund_amount)
        {
            PaymentResult paymentResult = new PaymentResult();
            paymentResult.Success = false;
            paymentResult.Message = "";
            try
            {
                string tmpTerminalSN = GetTerminalSN();
                string tmpRandomStr = CommBusiness.GetRandomString(32);
                // Generated before the request and copied into the result even on failure, so the
                // caller can pass it to RefundQuery.
                string merchantRefundId = GetMerchantRefundId();

                Dictionary<string, string> dicParams = new Dictionary<string, string>();
                dicParams.Add("service_id", "E1013");
                dicParams.Add("terminal_sn", tmpTerminalSN);
                dicParams.Add("third_order_id", third_order_id);
                // The order is identified both by the id sent at charge time and by the gateway's
                // own order_id.
                dicParams.Add("order_id", leshua_order_id);
                // The amount text is passed through as given, without parsing or range checks.
                dicParams.Add("refund_amount", refund_amount);
                dicParams.Add("merchant_refund_id", merchantRefundId);
                dicParams.Add("nonce_str", tmpRandomStr);

                Dictionary<string, string> tmpDicParams = new Dictionary<string, string>(dicParams);
                string digecontent = CreateDigest(dicParams);
                dicParams.Add("digest", digecontent);

                // Filled before the post, so these ids survive a failed or empty reply.
                paymentResult.OrderNo = leshua_order_id;
                paymentResult.PaymentNo = third_order_id;
                paymentResult.MerchantRefundId = merchantRefundId;

                Dictionary<string, string> dicParamsOrder = SortParams(dicParams);
                Log4NetService.NotesToFile($"Refund_请求URL_{LeshaURI}参数：{JoinParams(tmpDicParams)}");
                string sRet = HttpUtils.httpPost(LeshaURI, dicParamsOrder, GetRequestTimeout());
                Log4NetService.NotesToFile($"Refund_返回_{sRet}");
                if (!string.IsNullOrWhiteSpace(sRet))
                {
                    XmlDocument doc = new XmlDocument();
                    doc.LoadXml(sRet);
                    XmlNode responseParamsNode = doc.FirstChild;

                    if (responseParamsNode.SelectSingleNode("return_code").InnerText.Equals("0"))
                    {
                        if (responseParamsNode.SelectSingleNode("result_code").InnerText.Equals("0"))
                        {
                            paymentResult.Success = true;
                            paymentResult.RefundOrderNo = responseParamsNode.SelectSingleNode("refund_order_id").InnerText;
                            paymentResult.OrderNo = leshua_order_id;
                            paymentResult.PaymentNo = third_order_id;
                            if (responseParamsNode.SelectSingleNode("merchant_refund_id") != null)
                            {
                                // When the reply carries merchant_refund_id, it replaces the
                                // locally generated one.
                                paymentResult.MerchantRefundId = responseParamsNode.SelectSingleNode("merchant_refund_id").InnerText;
                            }
                            else
                            {
                                paymentResult.MerchantRefundId = merchantRefundId;
                            }
                            if (responseParamsNode.SelectSingleNode("refund_order_id") != null)
                            {
                                paymentResult.RefundOrderNo = responseParamsNode.SelectSingleNode("refund_order_id").InnerText;
                            }
                        }
                        else
                        {
                            paymentResult.Message = responseParamsNode.SelectSingleNode("error_msg").InnerText;
                        }
                    }
                    else
                    {
                        paymentResult.Message = responseParamsNode.SelectSingleNode("error_msg").InnerText;
                    }
                }
                else
                {
                    // An empty reply gives a fixed refund-failure message with Success false.
                    paymentResult.Message = "退款失败";
                }

            }
            catch (Exception ex)
            {
                paymentResult.Message = ex.Message;
                Log4NetService.NotesToFile($"Refund_请求异常_{ex.ToString()}");
            }
            paymentResult.Message = AppendTimeoutInfo(paymentResult.Message);
            return paymentResult;
        }

        public static PaymentResult RefundQuery(string third_order_id, string leshua_order_id, PaymentResult queryResult)
        {
            PaymentResult paymentResult = new PaymentResult();
            paymentResult.Success = false;
            paymentResult.Message = "";
            try
            {
                string tmpTerminalSN = GetTerminalSN();
                string tmpRandomStr = CommBusiness.GetRandomString(32);

                //生成参数
                Dictionary<string, string> dicParams = new Dictionary<string, string>();
                dicParams.Add("service_id", "E1033");
                dicParams.Add("terminal_sn", tmpTerminalSN);
                dicParams.Add("third_order_id", third_order_id);
                dicParams.Add("order_id", leshua_order_id);
                // queryResult is normally the result returned by Refund; its MerchantRefundId is
                // always sent, and a null queryResult throws into the catch below.
                dicParams.Add("merchant_refund_id", queryResult.MerchantRefundId);
                // refund_order_id is sent only when the refund call returned one, and the digest
                // is computed afterwards, so it covers exactly the posted fields.
                if (!string.IsNullOrWhiteSpace(queryResult.RefundOrderNo))
                {
                    dicParams.Add("refund_order_id", queryResult.RefundOrderNo);
                }
                dicParams.Add("nonce_str", tmpRandomStr);

                var dic1 = new Dictionary<string, string>(dicParams);
                string digecontent = CreateDigest(dicParams);
                dicParams.Add("digest", digecontent);

                Dictionary<string, string> dicParamsOrder = SortParams(dicParams);
                Log4NetService.NotesToFile($"RefundQuery_请求URL_{LeshaURI}参数：{JoinParams(dic1)}");

                string sRet = HttpUtils.httpPost(LeshaURI, dicParamsOrder, GetRequestTimeout());
                Log4NetService.NotesToFile($"RefundQuery_返回_{sRet}");
                if (!string.IsNullOrWhiteSpace(sRet))
                {
                    XmlDocument doc = new XmlDocument();
                    doc.LoadXml(sRet);
                    XmlNode responseParamsNode = doc.FirstChild;

                    if (responseParamsNode.SelectSingleNode("return_code").InnerText.Equals("0"))
                    {
                        if (responseParamsNode.SelectSingleNode("result_code").InnerText.Equals("0"))
                        {
                            paymentResult.Success = true;
                            // Field copying has its own try: a conversion error, such as a
                            // non-numeric refund_status, is only logged, and Success stays true
                            // with whatever was copied before it.
                            try
                            {
                                if (responseParamsNode.SelectSingleNode("refund_order_id") != null)
                                {
                                    paymentResult.RefundOrderNo = responseParamsNode.SelectSingleNode("refund_order_id").InnerText;
                                }
                                if (responseParamsNode.SelectSingleNode("refund_order_id") != null)
                                {
                                    paymentResult.RefundOrderNo = responseParamsNode.SelectSingleNode("refund_order_id").InnerText;
                                }
                                if (responseParamsNode.SelectSingleNode("refund_status") != null)
                                {
                                    // For this result LeShuaOrderStatus holds the refund status,
                                    // not a payment status.
                                    paymentResult.LeShuaOrderStatus = Convert.ToInt32(responseParamsNode.SelectSingleNode("refund_status").InnerText);
                                }
                                if (responseParamsNode.SelectSingleNode("order_id") != null)
                                {
                                    paymentResult.OrderNo = responseParamsNode.SelectSingleNode("order_id").InnerText;
                                }
                                if (responseParamsNode.SelectSingleNode("third_order_id") != null)
                                {
                                    paymentResult.PaymentNo = responseParamsNode.SelectSingleNode("third_order_id").InnerText;
                                }
                                if (responseParamsNode.SelectSingleNode("refund_amount") != null)
                                {
                                    paymentResult.Amount = responseParamsNode.SelectSingleNode("refund_amount").InnerText;
                                }
                            }
                            catch (Exception ex)
                            {
                                Log4NetService.NotesToFile($"RefundQuery_请求通信数据转换异常_{ex.ToString()}");
                            }
                        }
                        else
                        {
                            // err_code is optional; unlike PayQuery, no status is set on failure.
                            if (responseParamsNode.SelectSingleNode("err_code") != null)
                            {
                                paymentResult.ErrorCode = responseParamsNode.SelectSingleNode("err_code").InnerText;
                            }
                            paymentResult.Message = responseParamsNode.SelectSingleNode("error_msg").InnerText;
                        }
                    }
                    else
                    {
                        paymentResult.Message = responseParamsNode.SelectSingleNode("error_msg").InnerText;
                    }
                }
                else
                {
                    // An empty reply gives a fixed refund-query failure message.
                    paymentResult.Message = "查询退款失败";
                }

            }
            catch (Exception ex)
            {
                paymentResult.Message = ex.Message;
                Log4NetService.NotesToFile($"RefundQuery_请求异常_{ex.ToString()}");
            }
            paymentResult.Message = AppendTimeoutInfo(paymentResult.Message);
            return paymentResult;
        }

        #endregion

        #region 关闭订单
        public static PaymentResult CloseOrder(string third_order_id)
        {
            PaymentResult paymentResult = new PaymentResult();
            paymentResult.Success = false;
            paymentResult.Message = "";
            try
            {
                string tmpTerminalSN = GetTerminalSN();
                string tmpRandomStr = CommBusiness.GetRandomString(32);

                Dictionary<string, string> dicParams = new Dictionary<string, string>();
                // The order is identified by the suffixed third_order_id alone; no gateway
                // order_id is sent.
                dicParams.Add("service_id", "E1041");
                dicParams.Add("terminal_sn", tmpTerminalSN);
                dicParams.Add("third_order_id", third_order_id);
                dicParams.Add("nonce_str", tmpRandomStr);

                // The digest is added directly to dicParams, so the log line below includes it.
                string digecontent = CreateDigest(dicParams);
                dicParams.Add("digest", digecontent);

                Dictionary<string, string> dicParamsOrder = SortParams(dicParams);
                Log4NetService.NotesToFile($"CloseOrder_请求URL_{LeshaURI}参数：{JoinParams(dicParams)}");
                string sRet = HttpUtils.httpPost(LeshaURI, dicParamsOrder, GetRequestTimeout());
                Log4NetService.NotesToFile($"CloseOrder_返回_{sRet}");
                if (!string.IsNullOrWhiteSpace(sRet))
                {
                    XmlDocument doc = new XmlDocument();
                    doc.LoadXml(sRet);
                    XmlNode responseParamsNode = doc.FirstChild;

                    if (responseParamsNode.SelectSingleNode("return_code").InnerText.Equals("0"))
                    {
                        if (responseParamsNode.SelectSingleNode("result_code").InnerText.Equals("0"))
                        {
                            paymentResult.Success = true;
                            // order_status, order_id, third_order_id and total_amount must all be
                            // present, or the read throws into the generic catch; pay_type is
                            // optional.
                            paymentResult.LeShuaOrderStatus = Convert.ToInt32(responseParamsNode.SelectSingleNode("order_status").InnerText);
                            paymentResult.OrderNo = responseParamsNode.SelectSingleNode("order_id").InnerText;
                            paymentResult.PaymentNo = responseParamsNode.SelectSingleNode("third_order_id").InnerText;
                            paymentResult.Amount = responseParamsNode.SelectSingleNode("total_amount").InnerText;
                            if (responseParamsNode.SelectSingleNode("pay_type") != null)
                            {
                                paymentResult.PayWay = ConvertPayWay(responseParamsNode.SelectSingleNode("pay_type").InnerText);
                            }
                            paymentResult.ClientSN = paymentResult.PaymentNo;
                        }
                        else
                        {
                            paymentResult.ErrorCode = responseParamsNode.SelectSingleNode("err_code").InnerText;

                            paymentResult.Message = responseParamsNode.SelectSingleNode("error_msg").InnerText;
                            // The echoed third_order_id is copied only when the failure reply also
                            // contains order_id.
                            if (responseParamsNode.SelectSingleNode("order_id") != null)
                            {
                                paymentResult.PaymentNo = responseParamsNode.SelectSingleNode("third_order_id").InnerText;
                                paymentResult.ClientSN = paymentResult.PaymentNo;
                            }
                        }
                    }
                    else
                    {
                        paymentResult.Message = responseParamsNode.SelectSingleNode("error_msg").InnerText;
                    }
                }
                else
                {
                    // An empty reply gives a fixed close-order failure message.
                    paymentResult.Message = "关闭订单失败";
                }


            }
            catch (System.Net.WebException webEx)
            {
                // A WebException sets IsWebException, but unlike PayBarcode there is no
                // connect-failure flag and no auto-query handling.
                paymentResult.Message = webEx.Message;
                paymentResult.IsWebException = true;
                Log4NetService.NotesToFile($"PayBarcode_请求异常_{webEx.ToString()}");
            }
            catch (Exception ex)
            {
                paymentResult.Message = ex.Message;
                Log4NetService.NotesToFile($"CloseOrder_请求异常_{ex.ToString()}");
            }
            paymentResult.Message = AppendTimeoutInfo(paymentResult.Message);
            return paymentResult;
        }
        #endregion

        /// <summary>
        /// 加上超时信息
        /// </summary>
        /// <param name="a"></param>
        /// <returns></returns>
        private static string AppendTimeoutInfo(string a)
        {
            // Only a non-blank message gets the suffix, so a success with an empty Message stays
            // empty and a null stays null.
            if (!string.IsNullOrWhiteSpace(a))
            {
                return a + "  超时时间：" + GetRequestTimeout() + "秒";
            }
            return a;
        }

        /// <summary>
        /// 生成退款订单号
        /// </summary>
        /// <returns></returns>
        public static string GetMerchantRefundId()
        {
            // Made of the machine number, a 14-digit timestamp in yyyyMMddHHmmss form and 12
            // random characters; with a two-character machine number the id is 28 characters long.
            // Two calls in the same second differ only in the random part.
            string merchantRefundId = CommBusiness.GetMachNo() + System.DateTime.Now.ToString("yyyyMMddHHmmss") + CommBusiness.GetRandomString(12);
            return merchantRefundId;
        }

        public static string GetWXGoodsDetail(ObservableCollection<t_sale_detail_tmpDto> list)
        {
            // Collects one dictionary per qualifying item; object keys still serialize as JSON
            // property names.
            List<Dictionary<object, object>> goodlist = new List<Dictionary<object, object>>();
            foreach (t_sale_detail_tmpDto item in list)
            {
                // An item is reported only if its trimmed code is 13 characters and the code
                // starts with "2"; StartsWith tests the untrimmed code, so a leading space
                // excludes the item.
                if (!string.IsNullOrWhiteSpace(item.productcode) && item.productcode.Trim().Length == 13 && item.productcode.StartsWith("2")) //国际编码13 
                {
                    // The quantity is cast to int, which truncates toward zero (2.7 becomes 2).
                    // The unit price is rounded to two places and sent in cents: 3.456 becomes
                    // 3.46 and then 346, and midpoints round to even under Math.Round's default,
                    // so 0.125 becomes 0.12.
                    Dictionary<object, object> dicGood = new Dictionary<object, object>();
                    // "goods_id"	string(32) 商品的编号，可以与您的平台系统内的编号保证一致
                    dicGood.Add("goods_id", item.productcode);
                    //"goods_name"	string（64位）	商品名称，
                    dicGood.Add("goods_name", ReplaceProductName(item.productname));
                    //"goods_num"	uint32	购买商品数量	
                    dicGood.Add("goods_num", (int)item.qty);
                    //"goods_amount"	uint64 
                    dicGood.Add("goods_amount", (int)(Math.Round(item.rrprice, 2) * 100)); //单价（以“分”为单位）
                    goodlist.Add(dicGood);
                }
            }
            // JSON shaped {"goods_detail":[...]} is returned only when at least one item
            // qualified; otherwise the empty string tells PayBarcode to leave the field out.
            if (goodlist.Count > 0)
            {
                Dictionary<object, object> dicGoodQuery = new Dictionary<object, object>();
                dicGoodQuery.Add("goods_detail", goodlist);
                return JsonConvert.SerializeObject(dicGoodQuery);
            }
            return "";
        }

        public static string GetZFBGoodsDetail(ObservableCollection<t_sale_detail_tmpDto> list)
        {
            List<Dictionary<object, object>> goodlist = new List<Dictionary<object, object>>();
            foreach (t_sale_detail_tmpDto item in list)
            {
                // Same 13-character code filter as GetWXGoodsDetail.
                if (!string.IsNullOrWhiteSpace(item.productcode) && item.productcode.Trim().Length == 13 && item.productcode.StartsWith("2")) //国际编码13 
                {
                    // Unlike the WeChat form, the quantity keeps its original value and type, and
                    // the price stays in yuan as text after two-place rounding, so 3.456 gives
                    // "3.46".
                    Dictionary<object, object> dicGood = new Dictionary<object, object>();
                    //  "goods_id"	string(32) 	商品的编号，可以与您的平台系统内的编号保证一致	
                    dicGood.Add("goods_id", item.productcode);
                    //"goods_name"	string（64位）	商品名称，建议16个汉字内	
                    dicGood.Add("goods_name", ReplaceProductName(item.productname));
                    //"goods_num"	uint32	购买商品数量	
                    dicGood.Add("goods_num", item.qty);
                    dicGood.Add("goods_amount", Math.Round(item.rrprice, 2).ToString());
                    goodlist.Add(dicGood);
                }
            }
            if (goodlist.Count > 0)
            {
                Dictionary<object, object> dicGoodQuery = new Dictionary<object, object>();
                // Wrapped under goods_detail_list; no qualifying item gives an empty string, and
                // PayBarcode then omits the field.
                dicGoodQuery.Add("goods_detail_list", goodlist);
                return JsonConvert.SerializeObject(dicGoodQuery);
            }
            return "";
        }

        /// <summary>
        /// 返回值数字签名验证
        /// </summary>
        /// <param name="xmlDoc"></param>
        /// <returns></returns>
        public static bool CheckReturnSign(XmlDocument xmlDoc)
        {
            string sign = "";
            // A missing or blank digest element fails the check at once, and only a fixed marker
            // is logged.
            XmlNode rootNode = xmlDoc.FirstChild;
            if (rootNode.SelectSingleNode("digest") != null && !string.IsNullOrWhiteSpace(rootNode.SelectSingleNode("digest").InnerText))
            {
                sign = rootNode.SelectSingleNode("digest").InnerText;
            }
            if (string.IsNullOrWhiteSpace(sign))
            {
                Log4NetService.NotesToFile($"网络支付-验签-获取服务器数字签名");
                return false;
            }

            Dictionary<string, string> dicSortPara = new Dictionary<string, string>();
            // Every top-level element except digest, result_code and return_code is re-signed with
            // the same CreateDigest and terminal key used for requests. An element name that
            // appears twice makes Add throw, which reaches the caller's catch.
            foreach (XmlNode item in xmlDoc.DocumentElement.ChildNodes)
            {
                if (item.Name != "digest" && item.Name != "result_code" && item.Name != "return_code") //过滤后计算报文和返回值一致
                {
                    dicSortPara.Add(item.Name, item.InnerText);
                }
            }
            string str = CreateDigest(dicSortPara);
            // The comparison is exact and case-sensitive against the upper-case digest that
            // CreateDigest returns.
            if (str.Equals(sign))
            {
                return true;
            }
            Log4NetService.NotesToFile($"网络支付-验签-计算正确sign");
            return false;
        }

        public static string ReplaceProductName(string productName)
        {
            string tmp = productName;
            // Null, empty or whitespace names are returned unchanged.
            if (string.IsNullOrWhiteSpace(tmp))
            {
                return tmp;
            }

            // Strips tab, '/', '@', ';', backslash, and single and double quotes; for example,
            // "Tea/Milk; 'L'" becomes "TeaMilk L". Each IndexOf test only skips a Replace that
            // would change nothing.
            if (tmp.IndexOf("\t") >= 0)
            {
                tmp = tmp.Replace("\t", "");
            }
            if (tmp.IndexOf("/") >= 0)
            {
                tmp = tmp.Replace("/", "");
            }
            if (tmp.IndexOf("@") >= 0)
            {
                tmp = tmp.Replace("@", "");
            }
            if (tmp.IndexOf(";") >= 0)
            {
                tmp = tmp.Replace(";", "");
            }
            if (tmp.IndexOf("\\") >= 0)
            {
                tmp = tmp.Replace("\\", "");
            }
            if (tmp.IndexOf("'") >= 0)
            {
                tmp = tmp.Replace("'", "");
            }
            if (tmp.IndexOf("\"") >= 0)
            {
                tmp = tmp.Replace("\"", "");
            }
            return tmp;
        }


        #region 二维码，条码，退款，退款查询请求（特殊处理，取消请求，继续等待请求结果）

        /// <summary>  
        /// web POST请求  XML格式 
        /// </summary>  
        /// <param name="url"></param>  
        /// <param name="dicParam"></param>  
        /// <returns></returns>  
        public static string HttpRequestLoading(string url, Dictionary<string, string> dicParam, string loadingtext = "", int timeout = 0)
        {
            // ret stays null until the worker stores the reply, and the poll below treats null as
            // still running.
            string ret = null;
            if (string.IsNullOrWhiteSpace(loadingtext))
            {
                loadingtext = "正在处理...";
            }

            System.Exception requestException = null;

            // The wait dialog object owns the background worker; the post runs on that worker
            // while this thread waits.
            BusLoadingWait loadingWait = new BusLoadingWait(loadingtext);


            // Exceptions on the worker are captured in requestException so they can be rethrown on
            // the calling thread.
            loadingWait.BWAsyn.DoWork += (s, e) =>
            {
                try
                {
                    ret = HttpUtils.httpPost(url, dicParam, timeout);
                }
                catch (Exception ex)
                {
                    requestException = ex;
                }
            };
            loadingWait.RunBWAsyn();

            // Spins for up to 500 ms, so a quick reply returns without the dialog ever appearing.
            TimeOutService tServices = new TimeOutService(500);
            while (!tServices.isTimeOutByMilliseconds())
            {
                if (ret != null)
                {
                    break;
                }
            }
            // A failure caught within that window is rethrown here, so PayBarcode's WebException
            // handling sees it; the same check runs again after the dialog closes.
            if (requestException != null)
            {
                throw requestException;
            }
            // If the post is still running, the modal dialog blocks until BusLoadingWait closes
            // it; a false result returns an empty string, and any other result rethrows a failure
            // caught meanwhile or returns whatever ret holds at that moment.
            if (ret == null)
            {
                bool? result = loadingWait.ShowDialog();
                if (result == false)
                {
                    return "";
                }
                if (requestException != null)
                {
                    throw requestException;
                }
            }
            return ret;
        }
        #endregion

        private static ComBusinessLayer.IBaseBusiness.IStoreBusiness storeBusiness = new StoreBusiness();
        private static string shopId = null;
        /// <summary>
        /// 获取门店运营编号
        /// </summary>
        /// <returns></returns>
        private static string GetShopId()
        {
            // Cached once non-blank. StoreInfo is tried first, then the store is reloaded by
            // GetSID and its shop id is written back into StoreInfo for later readers; if the
            // store has no shop id, the lookup repeats on the next call.
            if (string.IsNullOrWhiteSpace(shopId))
            {
                shopId = CommBusiness.systemParam.StoreInfo.shopid;
                if (string.IsNullOrWhiteSpace(shopId))
                {
                    Log4NetService.NotesToFile($"支付请求获取门店编号-重新获取门店信息");
                    sys_store storeModel = storeBusiness.GetStoreById(CommBusiness.GetSID().ToString());
                    if (storeModel != null)
                    {
                        shopId = storeModel.shopid;
                        CommBusiness.systemParam.StoreInfo.shopid = storeModel.shopid;
                        Log4NetService.NotesToFile($"支付请求获取门店编号-重新获取门店信息{storeModel.shopid}");
                    }
                }
            }
            return shopId;
        }

        /// <summary>
        /// Shared by encryptTerminalKey and GetTerminalKey; a "##"-prefixed key only decodes with
        /// the value it was encrypted with.
        /// </summary>
        private static string terminalKeySecret = "TERMINAL_KEY_SECRET_PLACEHOLDER";

        /// <summary>
        /// 支付请求附加字段
        /// </summary>
        /// <returns></returns>
        private static string GetExtra(string a)
        {
            // Serializes a flat JSON object with keys in insertion order: devp_system_code, then
            // device_ip unless the address is "::1", then store_operation_id when a shop id is
            // known.
            Dictionary<string, string> dicParam = new Dictionary<string, string>();
            dicParam.Add("devp_system_code", "DEVP_SYSTEM_CODE_PLACEHOLDER");
            if (!a.Equals("::1"))
            {
                dicParam.Add("device_ip", a);
            }
            //上报门店信息
            string tmpShopID = GetShopId();
            if (!string.IsNullOrWhiteSpace(tmpShopID))
            {
                dicParam.Add("store_operation_id", tmpShopID);
            }
            // The JSON text becomes the extra request field, so it is included in the digest.
            return JsonConvert.SerializeObject(dicParam);
        }
    }

}
