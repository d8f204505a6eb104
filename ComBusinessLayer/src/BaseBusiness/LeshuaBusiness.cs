/*
 * Builds signed form-post requests to the payment gateway for QR payments, barcode payments,
 * payment queries, refunds, refund queries and order closing, and parses the XML replies into
 * PaymentResult objects. Every request follows the same path: collect fields in a dictionary, add
 * a 32-character random nonce, sign the fields with BuileStrSign (or BuileStrSignMYG for some
 * refunds), append key_sign and post to LeshaURI. Replies are checked first on return_code
 * (transport) and then on result_code (business), and paid statuses are re-signed locally by
 * CheckReturnSign before they are trusted. Terminal serial, app secret, shop id and server URLs
 * are cached in static fields on first use, so every caller shares them. InitServeType must run
 * before requests for a configured server choice to take effect, because each call reads LeshaURI
 * when it is made.
 */
using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer.WebApiBusiness;
using Models;
using Models.DBModels;
using Models.DtoModels;
using Models.PayModels;
using Newtonsoft.Json;
using SeviceLayer;
using SeviceLayer.ServiceHelper;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Net;
using System.Text;
using System.Xml;

namespace ComBusinessLayer.BaseBusiness
{
    public class LeshuaBusiness
    {
        /// <summary>
        /// Endpoint that every request posts to. It is read at call time and is overwritten by
        /// InitServeType when a server type is configured.
        /// </summary>
        public static string LeshaURI = "https://pagate.lepos.cn/lepos-pay-gateway/gateway.do";

        /// <summary>
        /// Fallback endpoints used by GetLePosPayURL1, GetLePosPayURL2 and GetLePosPayURL3 when no
        /// parameter row supplies a URL.
        /// </summary>
        public static string LeshaURI_CT = "https://lepospay.ltsopen.com/lepos-pay-gateway/gateway.do";
        public static string LeshaURI_MOB = "https://pagate.lepos.cn/lepos-pay-gateway/backup";
        public static string LeshaURI_CNC = "http://pagate.lsft.com.cn/lepos-pay-gateway/gateway.do";

        /// <summary>
        /// Sent as notify_url in both payment requests, so it is part of the signed field set.
        /// </summary>
        public static string notify_url = "http://paynotify.example/PayNotify/notify_url";
        public static string WeiChat = "微信";
        public static string Alipay = "支付宝";
        // the gateway's pay_way codes, as _getPayway reads them back
        public const string PAY_TYPE_WEIXIN = "5";
        public const string PAY_TYPE_ALIPAY = "7";
        public const string PAY_TYPE_DC = "17";
        public const string PAY_TYPE_YL = "18";
        /// <summary>
        /// Lazily filled by getTerminalSN and getAppsecret. Once non-blank they are never reloaded,
        /// so a changed store setting is not seen until the process restarts.
        /// </summary>
        private static string MYGTerminalSN = null;
        private static string MYGAppsecret = null;
        /// <summary>
        /// Holds the last time-suffixed order id built by PayBarcode, exposed through
        /// GetClientSNNew. It is shared by all callers and null until the first barcode payment.
        /// </summary>
        private static string MYGTerminalSNNew = null;
        private static IParamBusiness paramBusiness = new ParamBusiness();
        private static IStoreBusiness storeBusiness = new StoreBusiness();
        /// <summary>
        /// URL caches for the three server choices, filled on first lookup and kept for the life of
        /// the process.
        /// </summary>
        public static string lepospayurl1 = null;
        public static string lepospayurl2 = null;
        public static string lepospayurl3 = null;


        #region 国光支付
        private static string MYGshopid = null;
        /// <summary>
        /// Key passed to EncryptionUtils.MD5Encrypt and MD5Decrypt to turn the stored terminal key
        /// into its encoded form and back.
        /// </summary>
        private static string terminalKeySecret = "<TERMINAL_KEY_SECRET>";

        /// <summary>
        /// 国光支付加密字符串
        /// </summary>
        /// <param name="model"></param>
        public static void encryptTerminalKey(sys_store model)
        {
            // Mutates the model in place. Only pay type 2 with a terminal key of exactly 32
            // characters is encoded, as Constants.MYGHash followed by the lower-cased encrypted
            // key, which is the form getAppsecret recognises and decodes.
            if (model != null)
            {
                if (model.paytype == 2)
                {
                    if (!string.IsNullOrWhiteSpace(model.terminalkey) && model.terminalkey.Length == 32)
                    {
                        model.terminalkey = Constants.MYGHash + EncryptionUtils.MD5Encrypt(model.terminalkey, terminalKeySecret).ToLower();
                        Log4NetService.NotesToFile("编码加密后");
                    }
                }
            }
        }
        #endregion

        #region 切换服务器地址
        public static string GetLePosPayURL1()
        {
            // Reads the parameter with id 0 only while the cache is blank, so a value found once
            // is kept. If neither the parameter nor the cache has a value, the built-in fallback
            // URL is stored and returned.
            if (string.IsNullOrWhiteSpace(lepospayurl1))
            {
                t_bi_parameter param = paramBusiness.GetParameter(0, Constants.LePosPayURL1);
                if (param != null)
                {
                    lepospayurl1 = param.value;
                }
            }
            if (string.IsNullOrWhiteSpace(lepospayurl1))
            {
                lepospayurl1 = LeshaURI_CT;
            }
            return lepospayurl1;
        }
        /// <summary>
        /// Same lazy lookup-then-fallback pattern as GetLePosPayURL1, for the second configured
        /// URL.
        /// </summary>
        public static string GetLePosPayURL2()
        {
            if (string.IsNullOrWhiteSpace(lepospayurl2))
            {
                t_bi_parameter param = paramBusiness.GetParameter(0, Constants.LePosPayURL2);
                if (param != null)
                {
                    lepospayurl2 = param.value;
                }
            }
            if (string.IsNullOrWhiteSpace(lepospayurl2))
            {
                lepospayurl2 = LeshaURI_MOB;
            }
            return lepospayurl2;
        }
        /// <summary>
        /// Same lazy lookup-then-fallback pattern, for the third configured URL.
        /// </summary>
        public static string GetLePosPayURL3()
        {
            if (string.IsNullOrWhiteSpace(lepospayurl3))
            {
                t_bi_parameter param = paramBusiness.GetParameter(0, Constants.LePosPayURL3);
                if(param != null)
                {
                    lepospayurl3 = param.value;
                }
            }
            if (string.IsNullOrWhiteSpace(lepospayurl3))
            {
                lepospayurl3 = LeshaURI_CNC;
            }
            return lepospayurl3;
        }

        /// <summary>
        /// Maps the configured server type to an endpoint: "CT1" uses URL1, "Mobile" uses URL2 and
        /// "CT2" uses URL3. A blank or unknown type leaves LeshaURI at its current value.
        /// </summary>
        public static void InitServeType()
        {       
            if (!string.IsNullOrWhiteSpace(CommBusiness.systemParam.LeShuaServerType))
            {
                string serverType = CommBusiness.systemParam.LeShuaServerType;
                switch (serverType)
                {
                    case "CT1":
                        LeshaURI = GetLePosPayURL1();
                        break;
                    case "Mobile":
                        LeshaURI = GetLePosPayURL2();
                        break;
                    case "CT2":
                        LeshaURI = GetLePosPayURL3();
                        break;
                }
            }
        }
        #endregion

        #region 参数获取
        /// <summary>
        /// Prefers the machine-specific terminal serial and falls back to the store's terminalsn.
        /// The result is cached in MYGTerminalSN for all later requests.
        /// </summary>
        private static string getTerminalSN()
        {
            if (string.IsNullOrWhiteSpace(MYGTerminalSN))
            {
                MYGTerminalSN = ParameterManager.GetMachTerminalSNLeshua();
                if (string.IsNullOrWhiteSpace(MYGTerminalSN))
                {
                    MYGTerminalSN = CommBusiness.systemParam.StoreInfo.terminalsn;
                }
            }
            return MYGTerminalSN;
        }
        /// <summary>
        /// Returns the signing secret from the store's terminalkey. A value that starts with
        /// Constants.MYGHash and is longer than 32 characters was produced by encryptTerminalKey,
        /// so its first two characters are stripped and the rest is decrypted. A plain 32-character
        /// key is used as is.
        /// </summary>
        private static string getAppsecret()
        {
            if (string.IsNullOrWhiteSpace(MYGAppsecret))
            {
                MYGAppsecret = CommBusiness.systemParam.StoreInfo.terminalkey;
                if (!string.IsNullOrWhiteSpace(MYGAppsecret))
                {
                    if (MYGAppsecret.StartsWith(Constants.MYGHash) && MYGAppsecret.Length > 32)
                    {
                        MYGAppsecret = EncryptionUtils.MD5Decrypt(MYGAppsecret.Substring(2, MYGAppsecret.Length - 2), terminalKeySecret);
                        Log4NetService.NotesToFile("解码解密后");
                    }
                }
            }
            return MYGAppsecret;
        }
        /// <summary>
        /// Supplies the shopid field of payment requests from the store's accept value.
        /// </summary>
        private static string getAccpet()
        {
            return CommBusiness.systemParam.StoreInfo.accept.ToString();
        }


        #endregion

        #region 排序拼接
        /// <summary>
        /// Returns a copy of the fields inserted in ascending key order for posting. The signature
        /// does not depend on this copy, because BuileStrSign sorts independently.
        /// </summary>
        private static Dictionary<string, string> OrderDic(Dictionary<string, string> a)
        {
            return a.OrderBy(p => p.Key).ToDictionary(p => p.Key, o => o.Value);
        }
        /// <summary>
        /// Joins the fields as key=value pairs separated by "&amp;" with no URL encoding. It is
        /// used only for log lines, for example {a:"1", b:"2"} becomes "a=1&amp;b=2".
        /// </summary>
        private static string LinkString(Dictionary<string, string> a)
        {
            StringBuilder sb = new StringBuilder();
            foreach (KeyValuePair<string, string> objDic in a)
            {
                sb.Append(objDic.Key + "=" + objDic.Value + "&");
            }
            return sb.ToString().TrimEnd('&');
        }
        /// <summary>
        /// Signature: fields sorted by key with the default string comparer, each written as
        /// key=value&amp;, then "key=" plus the app secret is appended and the MD5 is upper-cased.
        /// For {b:"2", a:"1"} and secret S, the hashed text is "a=1&amp;b=2&amp;key=S". Blank
        /// values such as client_sn are still included, so the gateway must sign the same empty
        /// fields.
        /// </summary>
        private static string BuileStrSign(Dictionary<string, string> a)
        {
            var order = a.OrderBy(objDic => objDic.Key);
            //拼接字符串
            StringBuilder sb = new StringBuilder();
            foreach (var objDic in order)
            {
                sb.Append(objDic.Key + "=" + objDic.Value + "&");
            }
            string pairText = sb.ToString();
            string appsecret = getAppsecret();
            string sign = EncryptionUtils.Md5(pairText + "key=" + appsecret).ToUpper();
            return sign;
        }
        /// <summary>
        /// Same signing scheme as BuileStrSign, but the secret comes from the store parameter
        /// Constants.MYGAppsecret for CommBusiness.SID. When that parameter is missing or blank, it
        /// logs the fact and falls back to getAppsecret.
        /// </summary>
        private static string BuileStrSignMYG(Dictionary<string, string> a)
        {
            var order = a.OrderBy(objDic => objDic.Key);
            //拼接字符串
            StringBuilder sb = new StringBuilder();
            foreach (var objDic in order)
            {
                sb.Append(objDic.Key + "=" + objDic.Value + "&");
            }
            string pairText = sb.ToString();
            string appsecret = paramBusiness.GetParameter(CommBusiness.SID, Constants.MYGAppsecret)?.value;
            if (string.IsNullOrWhiteSpace(appsecret))
            {
                Log4NetService.NotesToFile("国光hash不可以为空，用上汤签名了！！！");
                appsecret = getAppsecret();
            }
            string sign = EncryptionUtils.Md5(pairText + "key=" + appsecret).ToUpper();
            return sign;
        }

        /// <summary>
        /// Translates gateway pay_way codes 5, 7, 17 and 18 into the application's payment
        /// constants. Any other value, including null, is returned unchanged, which is why
        /// PayBarcode checks the result for blank.
        /// </summary>
        private static string _getPayway(string payway)
        {
            switch (payway)
            {
                case "5":
                    return Constants.PAY_WECHAT;
                case "7":
                    return Constants.PAY_ALIPAY;
                case "17":
                    return Constants.PAY_DCPAY;
                case "18":
                    return Constants.PAY_UNIONPAY;
            }
            return payway;
        }

        private static int _getLeShuaOvertime()
        {
            // int.TryParse writes 0 on failure, so the initial 10 is replaced. The check below
            // restores 10 for unparsable, zero or negative settings: "abc" gives 10, "-5" gives 10
            // and "30" gives 30. The value is passed straight through as the HTTP timeout.
            int leShuaOvertime = 10;
            int.TryParse(CommBusiness.systemParam.WechatPayTimeOut, out leShuaOvertime);
            if (leShuaOvertime <= 0)
            {
                leShuaOvertime = 10;
            }
            return leShuaOvertime;
        }

        
        #endregion

        #region 普通二维码
        /// <summary>
        /// 普通二维码
        /// payway 5微信2 7支付宝
        /// </summary>
        /// <param name="billno"></param>
        /// <param name="amount"></param>
        /// <param name="payway"></param>
        public static PaymentResult PayQrcode(string billno, string amount, string payway)
        {
            // Starts as a failure with an empty message. An empty response leaves it that way,
            // without the timeout text the other operations set.
            PaymentResult result = new PaymentResult();
            result.Success = false;
            result.Message = "";
            try
            {

                string terminal_sn = getTerminalSN();
                // A fresh 32-character nonce per request, so two requests for the same order carry
                // different signatures.
                string random = CommBusiness.GetRandomString(32);
                //目前，老版本可能账号导致与服务器交互失败
                billno = billno.Replace('-', 'Z');
                // Makes the order id unique per attempt by appending the time of day. "A-01" at
                // 14:05:33.1234567 first becomes "AZ01", then "AZ01-14-05-33". The '-' to 'Z'
                // replacement keeps the only '-' characters in the suffix. Split('.')[0] also
                // works when the time has no fractional part.
                billno = billno + "-" + System.DateTime.Now.TimeOfDay.ToString().Replace(":", "-").Split('.')[0];

                Dictionary<string, string> data = new Dictionary<string, string>();
                data.Add("pay_version", "2.0");
                data.Add("pay_way", payway);
                data.Add("terminal_sn", terminal_sn);
                data.Add("client_sn", "");
                data.Add("third_order_id", billno);
                data.Add("total_amount", amount);
                data.Add("trans_type", "0");
                data.Add("notify_url", notify_url);
                string ip = CommBusiness.GetExternalIPAddress(true);
                if (!ip.Equals("0.0.0.0"))
                {
                    data.Add("device_create_ip", ip);
                }
                data.Add("product_desc", InitializationServer._mainTitle);
                data.Add("random", random);
                data.Add("shopid", getAccpet());
                // The signature is computed before key_sign is added, so it covers every other
                // field but not itself.
                string sign = BuileStrSign(data);
                data.Add("key_sign", sign);
                Dictionary<string, string> objDic = OrderDic(data);

                Log4NetService.NotesToFile("二维码支付请求：" + LeshaURI + LinkString(data) + "");
                string response = HttpUtils.httpPost(LeshaURI, objDic, _getLeShuaOvertime());
                Log4NetService.NotesToFile("二维码返回信息：" + response + "");
                if (!String.IsNullOrWhiteSpace(response))
                {
                    // Disabling the resolver stops the parser fetching external DTDs or entities
                    // named in the reply. The code reads fields from the document's first node,
                    // and a required element that is missing throws NullReferenceException, which
                    // the catch below turns into the failure message.
                    XmlDocument xmlDoc = new XmlDocument();
                    xmlDoc.XmlResolver = null;
                    xmlDoc.LoadXml(response);
                    XmlNode root = xmlDoc.FirstChild;
                    if (root.SelectSingleNode("return_code").InnerText.Equals("SUCCESS"))
                    {
                        if (root.SelectSingleNode("result_code").InnerText.Equals("SUCCESS"))
                        {
                            result.Success = true;
                            result.OrderNo = root.SelectSingleNode("leshua_order_id").InnerText;
                            // code_url is the content the caller renders as the customer-facing QR
                            // code. Success here only means the order was created, not that it was
                            // paid.
                            result.QrCode = root.SelectSingleNode("code_url").InnerText;
                            result.PaymentNo = root.SelectSingleNode("third_order_id").InnerText;
                            result.PayWay = _getPayway(payway);
                        }
                        else
                        {
                            result.Message = root.SelectSingleNode("error_msg").InnerText;
                        }
                    }
                    else
                    {
                        result.Message = root.SelectSingleNode("return_msg").InnerText;
                    }
                }
            }
            catch (Exception ex)
            {
                result.Message = ex.Message;
                Log4NetService.NotesToFile("二维码支付错误：" + ex.ToString());
            }
            // Runs on every path, including exceptions, so any non-blank message ends with the
            // terminal tag added by replaceMessage.
            result.Message = replaceMessage(result.Message);

            return result;
        }
        #endregion

        #region 条码支付1
        /// <summary>
        /// 条码支付
        /// transtype 0 条码 1 主扫
        /// </summary>
        /// <param name="billno"></param>
        /// <param name="amount"></param>
        /// <param name="auth_code"></param>
        /// <param name="payway"></param>
        public static PaymentResult PayBarcode(string billno, string amount, string auth_code, string payway, ObservableCollection<t_sale_detail_tmpDto > detailList)
        {
            PaymentResult result = new PaymentResult();
            result.Success = false;
            result.Message = "";
            try
            {
                // Shares the request layout of PayQrcode but adds the customer's auth_code, the
                // sub_shop_id JSON and optional goods details. It also has a richer failure
                // classification that drives the auto-query rule at the end.
                string terminal_sn = getTerminalSN();
                string random = CommBusiness.GetRandomString(32);
                //目前，老版本可能账号导致与服务器交互失败
                billno = billno.Replace('-', 'Z');
                // Same rewrite as in PayQrcode: '-' becomes 'Z' and the time of day is appended,
                // so "A-01" becomes "AZ01-14-05-33". This rewritten id is the third_order_id the
                // gateway knows, and it is stored in MYGTerminalSNNew and ClientSNCheck for later
                // queries.
                billno = billno + "-" + System.DateTime.Now.TimeOfDay.ToString().Replace(":", "-").Split('.')[0];
                //云物流通讯，需要用全局变量先保存
                MYGTerminalSNNew = billno;

                Dictionary<string, string> data = new Dictionary<string, string>();
                data.Add("pay_version", "2.0");
                data.Add("pay_way", payway);
                data.Add("terminal_sn", terminal_sn);
                data.Add("client_sn", "");
                data.Add("third_order_id", billno);
                data.Add("total_amount", amount);
                data.Add("trans_type", "0");
                data.Add("notify_url", notify_url);
                string ip = CommBusiness.GetExternalIPAddress(true);
                if (!ip.Equals("0.0.0.0"))
                {
                    data.Add("device_create_ip", ip);
                }
                data.Add("product_desc", InitializationServer._mainTitle);
                data.Add("auth_code", auth_code);
                data.Add("random", random);
                data.Add("shopid", getAccpet());
                // The JSON built by MYGDignNoGet is a signed field like any other, so its exact
                // text must not change between signing and posting.
                data.Add("sub_shop_id", MYGDignNoGet(ip));

                // Goods details are attached only for pay_way 5 with uploadWXGoodsFlag "1", and
                // only when GetWXGoodsDetail found at least one qualifying item. An empty string
                // means no detail field is sent.
                if (payway == "5")
                {
                    if (CommBusiness.systemParam.uploadWXGoodsFlag == "1")
                    {
                        if (detailList != null)
                        {
                            string wxjson = GetWXGoodsDetail(detailList);
                            if (!string.IsNullOrWhiteSpace(wxjson))
                            {
                                data.Add("detail", wxjson);
                            }
                        }
                    }
                }

                // For pay_way 7 the same rule applies with uploadZFBGoodsFlag, and the JSON goes
                // in goods_detail instead of detail.
                if (payway == "7")
                {
                    if (CommBusiness.systemParam.uploadZFBGoodsFlag == "1")
                    {
                        if (detailList != null)
                        {
                            string zfbjson = GetZFBGoodsDetail(detailList);
                            if (!string.IsNullOrWhiteSpace(zfbjson))
                            {
                                data.Add("goods_detail", zfbjson);
                            }
                        }
                    }
                }
                // Copy taken before key_sign is added, so the log line below records the request
                // without the signature.
                Dictionary<string, string> logObjDic = new Dictionary<string, string>(data);

                string sign = BuileStrSign(data);
                data.Add("key_sign", sign);

                Dictionary<string, string> objDic = OrderDic(data);

                Log4NetService.NotesToFile("条码支付请求：" + LeshaURI + LinkString(logObjDic) + "");
                // Unlike the other operations, this goes through HttpRequestLoading, which shows a
                // waiting dialog when the reply is slow. An empty string comes back when the
                // dialog is dismissed with a false result.
                string response = HttpRequestLoading(LeshaURI, objDic, ConstantMessages.AliPayingWarning, _getLeShuaOvertime());

                Log4NetService.NotesToFile("条码返回信息：" + response + "");

                if (!String.IsNullOrWhiteSpace(response))
                {
                    XmlDocument xmlDoc = new XmlDocument();
                    xmlDoc.XmlResolver = null;
                    xmlDoc.LoadXml(response);
                    XmlNode root = xmlDoc.FirstChild;
                    if (root.SelectSingleNode("return_code").InnerText.Equals("SUCCESS"))
                    {
                        if (root.SelectSingleNode("result_code").InnerText.Equals("SUCCESS"))
                        {
                            result.Success = true;
                            result.OrderNo = root.SelectSingleNode("leshua_order_id").InnerText;
                            result.PaymentNo = root.SelectSingleNode("third_order_id").InnerText;
                            result.PayWay = _getPayway(payway);
                            // Only reached when the caller passed a blank pay_way. In that case
                            // the way reported by the gateway is used.
                            if (string.IsNullOrWhiteSpace(result.PayWay))
                            {
                                if (root.SelectSingleNode("pay_way") != null)
                                {
                                    result.PayWay = _getPayway(root.SelectSingleNode("pay_way").InnerText);
                                }
                            }

                            result.ClientSN = result.PaymentNo;
                            if (root.SelectSingleNode("order_status") != null)
                            {
                                if (!string.IsNullOrWhiteSpace(root.SelectSingleNode("order_status").InnerText))
                                {
                                    // A non-numeric order_status throws FormatException, which the
                                    // outer catch records as IsException.
                                    result.LeShuaOrderStatus = Convert.ToInt32(root.SelectSingleNode("order_status").InnerText);
                                    // The reply signature is checked only when the status is 支付成功.
                                    // A mismatch turns the whole result into a failure and records
                                    // the outcome in CommBusiness.WhechatPayCheckSignSuccess.
                                    if (result.LeShuaOrderStatus == (int)CommBusiness.LeShuaOrderStatusEnum.支付成功)
                                    {
                                        if (!CheckReturnSign(xmlDoc))
                                        {
                                            result.Success = false;
                                            result.Message = "验签失败，请取消";
                                            CommBusiness.WhechatPayCheckSignSuccess = false;
                                        }
                                        else
                                        {
                                            CommBusiness.WhechatPayCheckSignSuccess = true;
                                        }
                                    }
                                }
                            }
                            if (root.SelectSingleNode("error_msg") != null)
                            {
                                if (!string.IsNullOrWhiteSpace(root.SelectSingleNode("error_msg").InnerText))
                                {
                                    result.Message = root.SelectSingleNode("error_msg").InnerText;
                                }
                            }
                            //云臂支付新增字段
                            if (root.SelectSingleNode("pay_wxserial") != null)
                            {
                                if (!string.IsNullOrWhiteSpace(root.SelectSingleNode("pay_wxserial").InnerText))
                                {
                                    result.wx_transaction_id = root.SelectSingleNode("pay_wxserial").InnerText;
                                }
                            }
                            if (root.SelectSingleNode("sub_mch_id") != null)
                            {
                                if (!string.IsNullOrWhiteSpace(root.SelectSingleNode("sub_mch_id").InnerText))
                                {
                                    result.wx_sub_merchant_id = root.SelectSingleNode("sub_mch_id").InnerText;
                                }
                            }
                            if (root.SelectSingleNode("terminal_sn") != null)
                            {
                                if (!string.IsNullOrWhiteSpace(root.SelectSingleNode("terminal_sn").InnerText))
                                {
                                    result.wx_merchant_id = root.SelectSingleNode("terminal_sn").InnerText;
                                }
                            }
                            // openid is preferred. buyer_userid is read only when there is no
                            // openid element at all, not when openid is present but blank.
                            if (root.SelectSingleNode("openid") != null)
                            {
                                if (!string.IsNullOrWhiteSpace(root.SelectSingleNode("openid").InnerText))
                                {
                                    result.wx_openid = root.SelectSingleNode("openid").InnerText;
                                }
                            }
                            else if (root.SelectSingleNode("buyer_userid") != null)
                            {
                                if (!string.IsNullOrWhiteSpace(root.SelectSingleNode("buyer_userid").InnerText))
                                {
                                    result.wx_openid = root.SelectSingleNode("buyer_userid").InnerText;
                                }
                            }
                        }
                        else
                        {
                            // On a business failure the reply's third_order_id is still captured,
                            // so the caller can query or close the attempted order.
                            result.Message = root.SelectSingleNode("error_msg").InnerText;
                            result.PaymentNo = root.SelectSingleNode("third_order_id").InnerText;
                            result.ClientSN = result.PaymentNo;
                        }
                    }
                    else
                    {
                        result.Message = root.SelectSingleNode("return_msg").InnerText;
                    }
                }
                else
                {
                    // An empty reply is classed as a web exception, which makes it eligible for
                    // the auto-query rule below.
                    result.IsWebException = true;
                    result.Message = "第三方支付接口连接超时";
                }
            }
            catch (WebException webex)
            {
                result.IsWebException = true;
                result.Message = webex.Message;
                // DNS and connect failures mean the request never reached the gateway. Marking
                // them IsConnectServerFail excludes them from auto-query, because no order can
                // exist.
                if (webex.Status == WebExceptionStatus.NameResolutionFailure || webex.Status == WebExceptionStatus.ConnectFailure)
                {
                    result.IsConnectServerFail = true;
                }
                Log4NetService.NotesToFile("条码支付错误：" + webex.Status.ToString() + " | " + webex.ToString());
            }
            catch (Exception ex)
            {
                result.IsException = true;
                result.Message = ex.Message;
                Log4NetService.NotesToFile("条码支付错误：" + ex.ToString());
            }
            //结果里保留原订单号，用于支付查询是会传入该订单号
            result.ClientSNCheck = billno;
            result.Message = replaceMessage(result.Message);
            //这行需要保持在替换message的下面
            if (CommBusiness.systemParam.WechatPayTimeOutAutoQuery == "1" && result.IsWebException && !result.IsConnectServerFail)
            {
                result.Success = true;
                result.LeShuaOrderStatus = 0;
                result.PaymentNo = billno;
                result.ClientSN = billno;
            }
            return result;
        }
        #endregion

        #region 支付查询2

        /// <summary>
        /// 支付查询
        /// </summary>
        /// <param name="third_order_id"></param>
        public static PaymentResult PayQuery(string third_order_id)
        {
            // Looks up an order by the same third_order_id sent at payment time, that is, the
            // rewritten, time-suffixed id.
            PaymentResult result = new PaymentResult();
            result.Success = false;
            result.Message = "";
            try
            {
                string terminal_sn = getTerminalSN();
                string random = CommBusiness.GetRandomString(32);

                Dictionary<string, string> data = new Dictionary<string, string>();
                data.Add("pay_version", "2.0");
                data.Add("terminal_sn", terminal_sn);
                data.Add("third_order_id", third_order_id);
                data.Add("random", random);
                Dictionary<string, string> logObjDic = new Dictionary<string, string>(data);

                string sign = BuileStrSign(data);
                data.Add("key_sign", sign);

                Dictionary<string, string> objDic = OrderDic(data);

                Log4NetService.NotesToFile("支付查询请求：" + LeshaURI + LinkString(logObjDic) + "");
                string response = HttpUtils.httpPost(LeshaURI, objDic, _getLeShuaOvertime());

                Log4NetService.NotesToFile("返回信息：" + response + "");

                if (!String.IsNullOrWhiteSpace(response))
                {
                    XmlDocument xmlDoc = new XmlDocument();
                    xmlDoc.XmlResolver = null;
                    xmlDoc.LoadXml(response);
                    XmlNode root = xmlDoc.FirstChild;
                    if (root.SelectSingleNode("return_code").InnerText.Equals("SUCCESS"))
                    {
                        if (root.SelectSingleNode("result_code").InnerText.Equals("SUCCESS"))
                        {
                            result.Success = true;
                            // On the success path, order_status, leshua_order_id, third_order_id,
                            // total_amount and pay_way must all be present; a missing one throws
                            // and is reported through the catch message.
                            result.LeShuaOrderStatus = Convert.ToInt32(root.SelectSingleNode("order_status").InnerText);
                            result.OrderNo = root.SelectSingleNode("leshua_order_id").InnerText;
                            result.PaymentNo = root.SelectSingleNode("third_order_id").InnerText;
                            result.Amount = root.SelectSingleNode("total_amount").InnerText;
                            result.PayWay = _getPayway(root.SelectSingleNode("pay_way").InnerText);
                            result.ClientSN = result.PaymentNo;
                            if (root.SelectSingleNode("error_msg") != null)
                            {
                                result.Message = root.SelectSingleNode("error_msg").InnerText;
                            }
                            // A paid status that fails CheckReturnSign is downgraded to 验签不过, so
                            // callers do not treat the order as paid. The message tells the
                            // cashier to check the order elsewhere rather than charge again.
                            if (result.LeShuaOrderStatus == (int)CommBusiness.LeShuaOrderStatusEnum.支付成功)
                            {
                                if (!CheckReturnSign(xmlDoc))
                                {
                                    result.LeShuaOrderStatus = (int)CommBusiness.LeShuaOrderStatusEnum.验签不过;
                                    result.Message = "支付查询验签失败，请到后台端查询订单支付状态，请勿继续扣款";
                                    CommBusiness.WhechatPayCheckSignSuccess = false;
                                }
                                else
                                {
                                    CommBusiness.WhechatPayCheckSignSuccess = true;
                                }
                            }
                            //云臂支付新增字段
                            if (root.SelectSingleNode("pay_wxserial") != null)
                            {
                                if (!string.IsNullOrWhiteSpace(root.SelectSingleNode("pay_wxserial").InnerText))
                                {
                                    result.wx_transaction_id = root.SelectSingleNode("pay_wxserial").InnerText;
                                }
                            }
                            if (root.SelectSingleNode("sub_mch_id") != null)
                            {
                                if (!string.IsNullOrWhiteSpace(root.SelectSingleNode("sub_mch_id").InnerText))
                                {
                                    result.wx_sub_merchant_id = root.SelectSingleNode("sub_mch_id").InnerText;
                                }
                            }
                            if (root.SelectSingleNode("terminal_sn") != null)
                            {
                                if (!string.IsNullOrWhiteSpace(root.SelectSingleNode("terminal_sn").InnerText))
                                {
                                    result.wx_merchant_id = root.SelectSingleNode("terminal_sn").InnerText;
                                }
                            }
                            if (root.SelectSingleNode("openid") != null)
                            {
                                if (!string.IsNullOrWhiteSpace(root.SelectSingleNode("openid").InnerText))
                                {
                                    result.wx_openid = root.SelectSingleNode("openid").InnerText;
                                }
                            }
                            else if (root.SelectSingleNode("buyer_userid") != null)
                            {
                                if (!string.IsNullOrWhiteSpace(root.SelectSingleNode("buyer_userid").InnerText))
                                {
                                    result.wx_openid = root.SelectSingleNode("buyer_userid").InnerText;
                                }
                            }

                        }
                        else
                        {
                            // When the gateway returns an error_code, the status becomes 支付查询异常,
                            // separating a definite query error from a generic failure. Without
                            // error_code the status keeps its default.
                            if (root.SelectSingleNode("error_code") != null)
                            {
                                result.ErrorCode = root.SelectSingleNode("error_code").InnerText;
                                result.LeShuaOrderStatus = (int)CommBusiness.LeShuaOrderStatusEnum.支付查询异常;
                            }
                            result.Message = root.SelectSingleNode("error_msg").InnerText;
                        }
                    }
                    else
                    {
                        result.Message = root.SelectSingleNode("return_msg").InnerText;
                    }
                }
                else
                {
                    // Empty replies get a fixed timeout message. Unlike PayBarcode, no
                    // IsWebException flag is set.
                    result.Message = "第三方支付接口连接超时";
                }
            }
            catch (Exception ex)
            {
                result.Message = ex.Message;
                Log4NetService.NotesToFile("支付查询错误：" + ex.ToString());
            }
            result.Message = replaceMessage(result.Message);
            return result;
        }
        #endregion

        #region 云臂退款


        /// <summary>
        /// 云臂退款
        /// </summary>
        /// <param name="third_order_id"></param>
        /// <param name="leshua_order_id"></param>
        /// <param name="refund_amount">单位分</param>
        ///  <param name="terminalsn">输入设备号传值，为空则调用收银机系统自动获取的设备号</param>
        public static PaymentResult Refund(string third_order_id, string leshua_order_id, string refund_amount, string terminalsn)
        {
            PaymentResult result = new PaymentResult();
            result.Success = false;
            result.Message = "";
            try
            {
                //退款是可以传入设备号的情况，比如B2B退货管理
                string terminal_sn = string.Empty;
                // An explicit terminal serial takes priority over the cached one, so a refund can
                // be issued for another device's sale.
                if (string.IsNullOrWhiteSpace(terminalsn))
                {
                    terminal_sn = getTerminalSN();
                }
                else
                {
                    terminal_sn = terminalsn;
                }
                string random = CommBusiness.GetRandomString(32);
                // A new merchant refund id is generated per call, so repeating a refund call sends
                // a different refund_request_no each time.
                string merchantRefundId = GetMerchantRefundId();

                Dictionary<string, string> data = new Dictionary<string, string>();
                data.Add("pay_version", "2.0");
                data.Add("terminal_sn", terminal_sn);
                data.Add("third_order_id", third_order_id);
                data.Add("leshua_order_id", leshua_order_id);
                data.Add("refund_amount", refund_amount);
                data.Add("refund_request_no", merchantRefundId);
                data.Add("random", random);
                // Logged copy without key_sign. It still holds every signed field, so the log can
                // be used to reproduce the signature input.
                Dictionary<string, string> logObjDic = new Dictionary<string, string>(data);
                // Order ids starting with Constants.MYGWXTransactionIdPreStr (any case) are signed
                // with the parameter-based secret from BuileStrSignMYG; all others use the
                // terminal secret. A null third_order_id throws here and lands in the catch.
                if (third_order_id.StartsWith(Constants.MYGWXTransactionIdPreStr, StringComparison.OrdinalIgnoreCase))
                {
                    string resigna = BuileStrSignMYG(data);
                    data.Add("key_sign", resigna);
                }
                else
                {
                    string sign = BuileStrSign(data);
                    data.Add("key_sign", sign);
                }
                // Identifiers are copied into the result before the request, so a failed or
                // timed-out refund still returns them for a later RefundQuery.
                result.OrderNo = leshua_order_id;
                result.PaymentNo = third_order_id;
                result.MerchantRefundId = merchantRefundId;
                Dictionary<string, string> objDic = OrderDic(data);

                Log4NetService.NotesToFile("退款请求：" + LeshaURI + LinkString(logObjDic) + "");
                string response = HttpUtils.httpPost(LeshaURI, objDic, _getLeShuaOvertime());

                Log4NetService.NotesToFile("退款返回信息：" + response + "");

                if (!String.IsNullOrWhiteSpace(response))
                {
                    XmlDocument xmlDoc = new XmlDocument();
                    xmlDoc.XmlResolver = null;
                    xmlDoc.LoadXml(response);
                    XmlNode root = xmlDoc.FirstChild;
                    if (root.SelectSingleNode("return_code").InnerText.Equals("SUCCESS"))
                    {
                        if (root.SelectSingleNode("result_code").InnerText.Equals("SUCCESS"))
                        {
                            result.Success = true;
                            // RefundOrderNo starts as the reply's third_order_id and is replaced
                            // by refund_order_id when that element is present.
                            result.RefundOrderNo = root.SelectSingleNode("third_order_id").InnerText;
                            result.OrderNo = leshua_order_id;
                            result.PaymentNo = third_order_id;
                            if (root.SelectSingleNode("refund_request_no") != null)
                            {
                                //退款也是用原交易单号，所以优先接受返回退款单号，否则用自己生成的退款单号
                                result.MerchantRefundId = root.SelectSingleNode("refund_request_no").InnerText;
                            }
                            else
                            {
                                result.MerchantRefundId = merchantRefundId;
                            }
                            if (root.SelectSingleNode("refund_order_id") != null)
                            {
                                result.RefundOrderNo = root.SelectSingleNode("refund_order_id").InnerText;
                            }
                        }
                        else
                        {
                            result.Message = root.SelectSingleNode("error_msg").InnerText;
                        }
                    }
                    else
                    {
                        result.Message = root.SelectSingleNode("return_msg").InnerText;
                    }
                }
                else
                {
                    result.Message = "第三方支付接口连接超时";
                }
            }
            catch (Exception ex)
            {
                result.Message = ex.Message;
                Log4NetService.NotesToFile("退款错误：" + ex.ToString());
            }
            result.Message = replaceMessage(result.Message);

            return result;
        }
        #endregion

        #region 退款查询
        /// <summary>
        /// 退款查询
        /// </summary>
        /// <param name="third_order_id"></param>
        public static PaymentResult RefundQuery(string third_order_id, string leshua_order_id, PaymentResult queryResult)
        {
            // queryResult must be the result of a previous Refund. Its MerchantRefundId is
            // required, and its RefundOrderNo is sent only when non-blank. A null queryResult
            // throws and is reported through the catch.
            PaymentResult result = new PaymentResult();
            result.Success = false;
            result.Message = "";
            try
            {
                string terminal_sn = getTerminalSN();
                string random = CommBusiness.GetRandomString(32);

                Dictionary<string, string> data = new Dictionary<string, string>();
                data.Add("pay_version", "2.0");
                data.Add("terminal_sn", terminal_sn);
                data.Add("third_order_id", third_order_id);
                data.Add("leshua_order_id", leshua_order_id);
                data.Add("refund_request_no", queryResult.MerchantRefundId);
                if (!string.IsNullOrWhiteSpace(queryResult.RefundOrderNo))
                {
                    data.Add("refund_order_id", queryResult.RefundOrderNo);
                }
                data.Add("random", random);

                Dictionary<string, string> logObjDic = new Dictionary<string, string>(data);
                string sign = BuileStrSign(data);
                data.Add("key_sign", sign);
                Dictionary<string, string> objDic = OrderDic(data);

                Log4NetService.NotesToFile("退款查询请求：" + LeshaURI + LinkString(logObjDic) + "");
                string response = HttpUtils.httpPost(LeshaURI, objDic, _getLeShuaOvertime());

                Log4NetService.NotesToFile("退款查询返回信息：" + response + "");

                if (!String.IsNullOrWhiteSpace(response))
                {
                    XmlDocument xmlDoc = new XmlDocument();
                    xmlDoc.XmlResolver = null;
                    xmlDoc.LoadXml(response);
                    XmlNode root = xmlDoc.FirstChild;
                    if (root.SelectSingleNode("return_code").InnerText.Equals("SUCCESS"))
                    {
                        if (root.SelectSingleNode("result_code").InnerText.Equals("SUCCESS"))
                        {
                            result.Success = true;
                            // Errors while reading the optional fields are only logged, so Success
                            // stays true with whatever fields were read before the error.
                            try
                            {
                                if (root.SelectSingleNode("local_refund_order_id") != null)
                                {
                                    result.RefundOrderNo = root.SelectSingleNode("local_refund_order_id").InnerText;
                                }
                                if (root.SelectSingleNode("refund_order_id") != null)
                                {
                                    // When both elements exist, refund_order_id overwrites
                                    // local_refund_order_id because it is read second.
                                    result.RefundOrderNo = root.SelectSingleNode("refund_order_id").InnerText;
                                }
                                if (root.SelectSingleNode("order_status") != null)
                                {
                                    result.LeShuaOrderStatus = Convert.ToInt32(root.SelectSingleNode("order_status").InnerText);
                                }
                                if (root.SelectSingleNode("leshua_order_id") != null)
                                {
                                    result.OrderNo = root.SelectSingleNode("leshua_order_id").InnerText;
                                }
                                if (root.SelectSingleNode("third_order_id") != null)
                                {
                                    result.PaymentNo = root.SelectSingleNode("third_order_id").InnerText;
                                }
                                if (root.SelectSingleNode("total_amount") != null)
                                {
                                    result.Amount = root.SelectSingleNode("total_amount").InnerText;
                                }
                            }
                            catch (Exception ex)
                            {
                                Log4NetService.NotesToFile("退款执行错误：" + ex.ToString());
                            }
                        }
                        else
                        {
                            if (root.SelectSingleNode("error_code") != null)
                            {
                                result.ErrorCode = root.SelectSingleNode("error_code").InnerText;
                            }
                            result.Message = root.SelectSingleNode("error_msg").InnerText;
                        }
                    }
                    else
                    {
                        result.Message = root.SelectSingleNode("return_msg").InnerText;
                    }
                }
                else
                {
                    result.Message = "第三方支付接口连接超时";
                }
            }
            catch (Exception ex)
            {
                result.Message = ex.Message;
                Log4NetService.NotesToFile("退款查询错误：" + ex.ToString());
            }
            result.Message = replaceMessage(result.Message);
            return result;
        }
        #endregion

        #region 关单
        /// <summary>
        /// 关单
        /// </summary>
        /// <param name="third_order_id"></param>
        public static PaymentResult CloseOrder(string third_order_id)
        {
            // Closes an unpaid order by third_order_id. It uses the common request layout and
            // needs no pay_way or amount.
            PaymentResult result = new PaymentResult();
            result.Success = false;
            result.Message = "";
            try
            {
                string terminal_sn = getTerminalSN();
                string random = CommBusiness.GetRandomString(32);

                Dictionary<string, string> data = new Dictionary<string, string>();
                data.Add("pay_version", "2.0");
                data.Add("terminal_sn", terminal_sn);
                data.Add("third_order_id", third_order_id);
                data.Add("random", random);
                string sign = BuileStrSign(data);
                data.Add("key_sign", sign);
                Dictionary<string, string> objDic = OrderDic(data);

                Log4NetService.NotesToFile("关单请求：" + LeshaURI + LinkString(data) + "");
                string response = HttpUtils.httpPost(LeshaURI, objDic, _getLeShuaOvertime());

                Log4NetService.NotesToFile("关单返回信息：" + response + "");

                if (!String.IsNullOrWhiteSpace(response))
                {
                    XmlDocument xmlDoc = new XmlDocument();
                    xmlDoc.XmlResolver = null;
                    xmlDoc.LoadXml(response);
                    XmlNode root = xmlDoc.FirstChild;
                    if (root.SelectSingleNode("return_code").InnerText.Equals("SUCCESS"))
                    {
                        if (root.SelectSingleNode("result_code").InnerText.Equals("SUCCESS"))
                        {
                            result.Success = true;
                            // On success, order_status, leshua_order_id, third_order_id and
                            // total_amount are required; pay_way is optional here.
                            result.LeShuaOrderStatus = Convert.ToInt32(root.SelectSingleNode("order_status").InnerText);
                            result.OrderNo = root.SelectSingleNode("leshua_order_id").InnerText;
                            result.PaymentNo = root.SelectSingleNode("third_order_id").InnerText;
                            result.Amount = root.SelectSingleNode("total_amount").InnerText;
                            if (root.SelectSingleNode("pay_way") != null)
                            {
                                result.PayWay = _getPayway(root.SelectSingleNode("pay_way").InnerText);
                            }
                            result.ClientSN = result.PaymentNo;
                        }
                        else
                        {
                            // In this method, error_code is read without a null check, so a
                            // failure reply lacking it throws and only the exception text is
                            // returned.
                            result.ErrorCode = root.SelectSingleNode("error_code").InnerText;
                            result.Message = root.SelectSingleNode("error_msg").InnerText;
                            if (root.SelectSingleNode("third_order_id") != null)
                            {
                                result.PaymentNo = root.SelectSingleNode("third_order_id").InnerText;
                                result.ClientSN = result.PaymentNo;
                            }
                        }
                    }
                    else
                    {
                        result.Message = root.SelectSingleNode("return_msg").InnerText;
                    }
                }
                else
                {
                    result.Message = "第三方支付接口连接超时";
                }
            }
            catch (WebException ex)
            {
                // A WebException is flagged so the caller can tell a network problem from a
                // gateway refusal. No auto-query rule applies to closing.
                result.Message = ex.Message;
                result.IsWebException = true;
                Log4NetService.NotesToFile("关单错误：" + ex.ToString());
            }
            catch (Exception ex)
            {
                result.Message = ex.Message;
                Log4NetService.NotesToFile("关单错误：" + ex.ToString());
            }
            result.Message = replaceMessage(result.Message);
            return result;
        }
        #endregion

        #region 拼接
        /// <summary>
        /// Appends the store's terminalsn in angle brackets to non-blank messages, for example "超时"
        /// becomes "超时&lt;SN1&gt;". Blank or null messages pass through unchanged. It reads the
        /// store setting, not the cached getTerminalSN value.
        /// </summary>
        private static string replaceMessage(string message)
        {
            if (!string.IsNullOrWhiteSpace(message))
            {
                return message + "<" + CommBusiness.systemParam.StoreInfo.terminalsn + ">";
            }
            return message;
        }
        #endregion


        /// <summary>
        /// Returns the order id last built by PayBarcode in any caller, or null if no barcode
        /// payment has run yet.
        /// </summary>
        public static string GetClientSNNew()
        {
            return MYGTerminalSNNew;
        }

        #region 云臂微信微信商家单号
        /// <summary>
        /// 云臂微信商家单号
        /// </summary>
        public static string GetMerchantRefundId()
        {
            // Machine number, then a 12-digit yyMMddHHmmss timestamp, then 12 random characters.
            // The id is the machine number's length plus 24 characters long.
            return CommBusiness.GetMachNo() + DateTime.Now.ToString("yyMMddHHmmss") + CommBusiness.GetRandomString(12);
        }
        #endregion

        #region 云臂条码支付单品明细
        /// <summary>
        /// 条码支付单品明细
        /// </summary>
        public static string GetWXGoodsDetail(ObservableCollection<t_sale_detail_tmpDto> list)
        {
            // Builds the WeChat detail JSON as {"goods_detail":[{goods_id, goods_name, quantity,
            // price}, ...]}, or an empty string when no item qualifies.
            List<Dictionary<object, object>> _dicList = new List<Dictionary<object, object>>();
            foreach (t_sale_detail_tmpDto detail in list)
            {
                if (!string.IsNullOrWhiteSpace(detail.productcode))
                {
                    // Only trimmed 13-character product codes starting with "29" are listed. Other
                    // sale lines are left out, so the detail can cover only part of the basket.
                    if (detail.productcode.Trim().Length == 13 && detail.productcode.StartsWith("29"))
                    {
                        Dictionary<object, object> dic = new Dictionary<object, object>();
                        dic.Add("goods_id", detail.productcode);
                        dic.Add("goods_name", ReplaceProductName(detail.productname));
                        // Quantity is truncated to an integer, so 1.5 becomes 1. Price is the unit
                        // price rounded to two decimals and converted to cents, so 12.5 becomes
                        // 1250.
                        dic.Add("quantity", (int)detail.qty);
                        dic.Add("price", (int)(Math.Round(detail.rrprice, 2) * 100));
                        _dicList.Add(dic);
                    }
                }
            }
            // An empty string tells PayBarcode to omit the detail field rather than send an empty
            // list.
            if (_dicList.Count > 0)
            {
                Dictionary<object, object> all = new Dictionary<object, object>();
                all.Add("goods_detail", _dicList);
                return JsonConvert.SerializeObject(all);
            }
            return "";
        }
        /// <summary>
        /// 支付宝条码支付单品明细
        /// </summary>
        public static string GetZFBGoodsDetail(ObservableCollection<t_sale_detail_tmpDto> list)
        {
            // Alipay variant of the same JSON shape, with different item rules and units.
            List<Dictionary<object, object>> _dicList = new List<Dictionary<object, object>>();
            foreach (t_sale_detail_tmpDto detail in list)
            {
                if (!string.IsNullOrWhiteSpace(detail.productcode))
                {
                    // The filter is wider than the WeChat one: any trimmed 13-character code
                    // starting with "2" qualifies.
                    if (detail.productcode.Trim().Length == 13 && detail.productcode.StartsWith("2"))
                    {
                        Dictionary<object, object> dic = new Dictionary<object, object>();
                        dic.Add("goods_id", detail.productcode);
                        dic.Add("goods_name", ReplaceProductName(detail.productname));
                        // Quantity is sent unconverted, and the price stays in currency units as
                        // the string form of the rounded unit price, not in cents.
                        dic.Add("quantity", detail.qty);
                        dic.Add("price", Math.Round(detail.rrprice, 2).ToString());
                        _dicList.Add(dic);
                    }
                }
            }
            if (_dicList.Count > 0)
            {
                Dictionary<object, object> all = new Dictionary<object, object>();
                all.Add("goods_detail", _dicList);
                return JsonConvert.SerializeObject(all);
            }
            return "";
        }
        #endregion

        /// <summary>
        /// 云臂支付验签算法
        /// </summary>
        /// <param name="xmlDoc"></param>
        public static bool CheckReturnSign(XmlDocument xmlDoc)
        {
            // Rebuilds the signature from every child element of the reply except key_sign,
            // signType and return_code, using BuileStrSign with the terminal secret. It then
            // compares the result with the returned key_sign exactly, including case.
            string cloudSign = "";
            XmlNode root = xmlDoc.FirstChild;
            //获取传过来的签名
            if (root.SelectSingleNode("key_sign") != null)
            {
                if (!string.IsNullOrWhiteSpace(root.SelectSingleNode("key_sign").InnerText))
                {
                    cloudSign = root.SelectSingleNode("key_sign").InnerText;
                }
            }
            // A reply with no key_sign, or a blank one, always fails verification.
            if (string.IsNullOrWhiteSpace(cloudSign))
            {
                Log4NetService.NotesToFile("验签失败：云臂返回签名为空");
                return false;
            }
            //收集返回参数，生成签名
            Dictionary<string, string> dicData = new Dictionary<string, string>();
            foreach (XmlNode xn in xmlDoc.DocumentElement.ChildNodes)
            {
                if (xn.Name != "key_sign" && xn.Name != "signType" && xn.Name != "return_code")
                {
                    // Empty elements are included with an empty value, matching how requests are
                    // signed. Two child elements with the same name make Dictionary.Add throw
                    // ArgumentException, which the calling method's catch handles.
                    dicData.Add(xn.Name, xn.InnerText);
                }
            }
            string sign = BuileStrSign(dicData);
            if (sign.Equals(cloudSign))
            {
                return true;
            }
            else
            {
                Log4NetService.NotesToFile("验签失败：返货参数生成签名与云臂返回签名不一致");
                return false;
            }
        }


        /// <summary>
        /// 替换商品名称中被禁用的字段
        /// </summary>
        /// <param name="productName"></param>
        public static string ReplaceProductName(string productName)
        {
            // Null or blank names are returned as is. Otherwise the configured banned phrases and
            // every "&" and "=" are removed. Because the name ends up inside a signed field value,
            // "&" and "=" would otherwise read like extra key=value pairs in the sign string.
            string cleanedName = productName;
            if (string.IsNullOrWhiteSpace(cleanedName))
            {
                return cleanedName;
            }
            if (cleanedName.IndexOf(Constants.LeShuaBanZiDingZhi) >= 0)
            {
                cleanedName = cleanedName.Replace(Constants.LeShuaBanZiDingZhi, "");
            }
            if (cleanedName.IndexOf(Constants.LeShuaZhiTiaoShengChan) >= 0)
            {
                cleanedName = cleanedName.Replace(Constants.LeShuaZhiTiaoShengChan, "");
            }
            if (cleanedName.IndexOf(Constants.LeShuaBianZiDingZhi) >= 0)
            {
                cleanedName = cleanedName.Replace(Constants.LeShuaBianZiDingZhi, "");
            }
            if (cleanedName.IndexOf(Constants.LeShuaBanZhiTiaoShengChan) >= 0)
            {
                cleanedName = cleanedName.Replace(Constants.LeShuaBanZhiTiaoShengChan, "");
            }
            if (cleanedName.IndexOf(Constants.LeShuaBianZiZhiTiaoShengChan) >= 0)
            {
                cleanedName = cleanedName.Replace(Constants.LeShuaBianZiZhiTiaoShengChan, "");
            }
            if (cleanedName.IndexOf("&") >= 0)
            {
                cleanedName = cleanedName.Replace("&", "");
            }
            if (cleanedName.IndexOf("=") >= 0)
            {
                cleanedName = cleanedName.Replace("=", "");
            }
            return cleanedName;
        }


        /// <summary>
        /// 基于BusLoadingWait的后台异步请求
        /// </summary>
        /// <param name="url"></param>
        /// <param name="dicParam"></param>
        /// <param name="loadingtext"></param>
        /// <param name="timeout"></param>
        public static string HttpRequestLoading(string url, Dictionary<string,string> dicParam, string loadingtext = "", int timeout = 0)
        {
            // Runs the post on the BusLoadingWait background worker and first polls for up to 500
            // ms (per TimeOutService), so fast replies never show a dialog. A slower call opens
            // the modal wait dialog; a false dialog result returns an empty string, which
            // PayBarcode treats as a timeout.
            string result = null;

            if (string.IsNullOrWhiteSpace(loadingtext))
            {
                loadingtext = "正在请求，请稍后...";
            }
            Exception exception = null;
            BusLoadingWait wait = new BusLoadingWait(loadingtext);
            // result and exception are captured variables written by the worker thread and read by
            // this loop and after the dialog.
            wait.BWAsyn.DoWork += delegate (object s, DoWorkEventArgs e)
            {
                try
                {
                    result = HttpUtils.httpPost(url, dicParam, timeout);
                }
                catch (Exception ex)
                {
                    exception = ex;
                }
            };             
            wait.RunBWAsyn();
            TimeOutService service = new TimeOutService(500);
            // Busy-waits the short window, leaving as soon as the worker stores a non-null result.
            while (!service.isTimeOutByMilliseconds())
            {
                if (result != null)
                {
                    break;
                }
            }
            // An exception raised within the window is re-thrown on the calling thread, so
            // PayBarcode's WebException handler can classify network failures.
            if (exception != null)
            {
                throw exception;
            }
            if (result == null)
            {
                bool? ss = wait.ShowDialog();
                if (exception != null)
                {
                    throw exception;
                }
                if (ss == false)
                {
                    return "";
                }
            }
            return result;
        }


        /// <summary>
        /// Prefers the cached shop id, then the store settings. If both are blank, it loads the
        /// store record by SID and writes its shopid back into the shared StoreInfo, so later
        /// readers see it too. A blank result is not cached, so the lookup runs again on the next
        /// call.
        /// </summary>
        private static string GetShopId()
        {
            if (string.IsNullOrWhiteSpace(MYGshopid))
            {
                MYGshopid = CommBusiness.systemParam.StoreInfo.shopid;
                if (string.IsNullOrWhiteSpace(MYGshopid))
                {
                    Log4NetService.NotesToFile("异用收款传子商户号为空，从缓存再次获取");
                    sys_store store = storeBusiness.GetStoreById(CommBusiness.GetSID().ToString());
                    if (store != null)
                    {
                        MYGshopid = store.shopid;
                        CommBusiness.systemParam.StoreInfo.shopid = store.shopid;
                        Log4NetService.NotesToFile("异用收款传子商户号为空，从缓存再次获取的子商户号：" + store.shopid);
                    }
                }
            }
            return MYGshopid;
        }

        private static string MYGDignNoGet(string ip)
        {
            Dictionary<string, string> d = new Dictionary<string, string>();
            d.Add("hash", Constants.MYGHash);
            if (!ip.Equals("0.0.0.0"))
            {
                d.Add("payway", ip);
            }
            string shopid = GetShopId();
            if (!string.IsNullOrWhiteSpace(shopid))
            {
                d.Add("shopid", shopid);
            }
            return JsonConvert.SerializeObject(d);
        }
    }
}
