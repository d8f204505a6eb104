using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer.WebApiBusiness;
using LSRetailPosControl;
using Models.BaseDataModels.OrderCommModel;
using Models.DBModels;
using Models.DtoModels;
using Models.PayModels;
using Models.ResultModel;
using Newtonsoft.Json;
using SeviceLayer;
using SeviceLayer.ServiceHelper;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net;
using System.Text;
using System.Web;
using System.Xml;

namespace ComBusinessLayer.BaseBusiness
{
    public class LeshuaBusiness
    {
        /// <summary>
        /// 终端密钥加密
        /// </summary>
        /// <param name="model"></param>
        public static void encryptTerminalKey(sys_store model)
        {
            // Only stores paid through this gateway whose key is exactly 32 characters are
            // encrypted. GetTerminalKey decrypts only values that start with "03" and are longer
            // than 32, so the length test is what keeps an already prefixed key from being
            // encrypted a second time when it is at least 33 characters long.
            if (model != null && model.paytype == CommBusiness.SysStorePayType.LeshuaPay && !(string.IsNullOrWhiteSpace(model.terminalkey)) && model.terminalkey.Length == 32)
            {
                // The "03" prefix marks the stored key as encrypted with KSUrl. GetTerminalKey
                // strips these two characters and calls MD5Decrypt with the same secret, so the
                // prefix and the secret must stay matched on both sides.
                model.terminalkey = "03" + EncryptionUtils.MD5Encrypt(model.terminalkey, KSUrl).ToLower();
                Log4NetService.NotesToFile("encryptTerminalKey");
            }
        }

        /// <summary>
        /// Returns the cached URL for server type "0". On the first call with a blank cache it
        /// reads the LePosPayURL1 parameter for id 0. A missing or blank parameter falls back to
        /// LeshaURI_CT. Once the cache is non-blank it is never read again, so a later change to
        /// the parameter is not seen until restart.
        /// </summary>
        public static string GetLePosPayURL1()
        {
            if (String.IsNullOrWhiteSpace(lepospayurl1))
            {
                var param = ParamBiz.GetParameter(0, Constants.LePosPayURL1, "");
                if (param != null)
                {
                    lepospayurl1 = param.value;
                }
            }
            if (String.IsNullOrWhiteSpace(lepospayurl1))//取默认值
            {
                lepospayurl1 = LeshaURI_CT;
            }
            return lepospayurl1;
        }

        /// <summary>
        /// Same lazy cache as GetLePosPayURL1, for server type "1": parameter LePosPayURL2 first,
        /// then LeshaURI_MOB when that is missing or blank.
        /// </summary>
        public static string GetLePosPayURL2()
        {
            if (String.IsNullOrWhiteSpace(lepospayurl2))
            {
                var param = ParamBiz.GetParameter(0, Constants.LePosPayURL2, "");
                if (param != null)
                {
                    lepospayurl2 = param.value;
                }
            }
            if (String.IsNullOrWhiteSpace(lepospayurl2))//取默认值
            {
                lepospayurl2 = LeshaURI_MOB;
            }
            return lepospayurl2;
        }

        /// <summary>
        /// Same lazy cache for server type "2": parameter LePosPayURL3 first, then the LeshaURI_CNC
        /// default.
        /// </summary>
        public static string GetLePosPayURL3()
        {
            if (String.IsNullOrWhiteSpace(lepospayurl3))
            {
                var param = ParamBiz.GetParameter(0, Constants.LePosPayURL3, "");
                if (param != null)
                {
                    lepospayurl3 = param.value;
                }
            }
            if (String.IsNullOrWhiteSpace(lepospayurl3))//取默认值
            {
                lepospayurl3 = LeshaURI_CNC;
            }
            return lepospayurl3;
        }

        //配置地址
        public static string LeshaURI = "https://gwapi.yemadai.com/gateway/api/scanpay/xmlpost.do";//乐刷URL默认值

        /// <summary>
        /// Built-in fallbacks used by the three GetLePosPayURL methods when no parameter is
        /// configured. The first equals the initial LeshaURI.
        /// </summary>
        public static string LeshaURI_CT = "https://gwapi.yemadai.com/gateway/api/scanpay/xmlpost.do";//乐刷URL默认值电信
        public static string LeshaURI_MOB = "https://gateway.shengpay.com/api/scanpay/xmlpost.do";//乐刷URL默认值移动
        public static string LeshaURI_CNC = "https://broker.yemadai.com/broker/api/scanpay/xmlpost.do";//乐刷URL默认值联通

        /// <summary>
        /// Sent as notify_url in the QR-code and barcode payment requests, so it is also part of
        /// their signatures.
        /// </summary>
        public static string notify_url = "https://pay-notify.example/notify";

        /// <summary>
        /// Lazy caches for the three configurable gateway URLs. Null means not loaded yet.
        /// </summary>
        public static string lepospayurl1 = null;
        public static string lepospayurl2 = null;
        public static string lepospayurl3 = null;

        /// <summary>
        /// Copies one of the three configured URLs into LeshaURI, which every request method reads
        /// directly. A blank LeShuaServerType, or any value other than "0", "1" or "2", leaves
        /// LeshaURI as it was.
        /// </summary>
        public static void InitServeType()
        {
            if (!String.IsNullOrWhiteSpace(CommBusiness.systemParam.LeShuaServerType))
            {
                switch (CommBusiness.systemParam.LeShuaServerType)
                {
                    case "0":
                        LeshaURI = GetLePosPayURL1();
                        break;

                    case "1":
                        LeshaURI = GetLePosPayURL2();
                        break;

                    case "2":
                        LeshaURI = GetLePosPayURL3();
                        break;
                }
            }
        }

        /// <summary>
        /// Secret passed to both MD5Encrypt in encryptTerminalKey and MD5Decrypt in GetTerminalKey.
        /// Changing it makes keys stored earlier undecryptable.
        /// </summary>
        private static readonly string KSUrl = "<terminal-key-secret>";
        /// <summary>
        /// Cached terminal number used as org_code in every request. It is filled by GetTerminalSN.
        /// </summary>
        private static string securitySN = null;

        /// <summary>
        /// Cached plain terminal key appended by CalcSign. It is filled once per process by
        /// GetTerminalKey.
        /// </summary>
        private static string ToBeMD5Key = null;

        /// <summary>
        /// Order number of the most recent PayBarcode call, in its transformed form. GetClientSNNew
        /// returns it.
        /// </summary>
        private static string clientsn = null;
        private static IParamBusiness ParamBiz = new ParamBusiness();

        public static string WeiChat = "WEIXIN";
        public static string Alipay = "ALIPAY";

        //终端号
        private static string GetTerminalSN()
        {
            // The machine-specific number wins, and the store's terminalsn is the fallback. A
            // non-blank result is cached for the rest of the process. If both are blank, nothing
            // is cached and the lookup repeats on the next call.
            if (string.IsNullOrWhiteSpace(securitySN))
            {
                securitySN = ParameterManager.GetMachTerminalSNLeshua();
                if (string.IsNullOrWhiteSpace(securitySN))
                {
                    securitySN = CommBusiness.systemParam.StoreInfo.terminalsn;
                }
            }
            return securitySN;
        }
        //终端密钥
        private static string GetTerminalKey()
        {
            // The key is read and decrypted only while the cache is blank, so a terminal key
            // changed in the store info after the first signed request is not picked up.
            if (string.IsNullOrWhiteSpace(ToBeMD5Key))
            {
                ToBeMD5Key = CommBusiness.systemParam.StoreInfo.terminalkey;
                // A value of 32 characters or fewer, or one without the "03" prefix, is used as
                // the plain key. Only prefixed, longer values are decrypted, after the
                // two-character prefix is removed.
                if (!string.IsNullOrWhiteSpace(ToBeMD5Key) && ToBeMD5Key.StartsWith("03") && ToBeMD5Key.Length > 32)
                {
                    ToBeMD5Key = EncryptionUtils.MD5Decrypt(ToBeMD5Key.Substring(2, ToBeMD5Key.Length - 2), KSUrl);
                    Log4NetService.NotesToFile("MD5Key获取");
                }
            }
            return ToBeMD5Key;
        }

        //商户接入机构编号
        private static string GetAccept()
        {
            // Value sent as the accept parameter in both payment requests. A null StoreInfo throws
            // here, and the calling method's catch turns that into the result message.
            return CommBusiness.systemParam.StoreInfo.accept.ToString();
        }

        /// <summary>
        /// Returns a new dictionary built in ascending key order, which gives the parameter order
        /// handed to httpPost. The input dictionary is left unchanged.
        /// </summary>
        private static Dictionary<string, string> SortDictionary(Dictionary<string, string> a)
        {
            return (from objDic in a
                    orderby objDic.Key ascending
                    select objDic).ToDictionary(p => p.Key, o => o.Value);
        }

        /// <summary>
        /// Used only for log lines. It keeps the dictionary's own order and drops the last '&amp;'.
        /// For example, version=1 and nonce_str=ab give "version=1&amp;nonce_str=ab".
        /// </summary>
        private static string JoinParams(Dictionary<string, string> a)
        {
            StringBuilder sb = new StringBuilder();
            foreach (KeyValuePair<string, string> objDic in a)
            {
                sb.Append(objDic.Key + "=" + objDic.Value + "&");
            }
            return sb.ToString().TrimEnd('&'); ;
        }

        /// <summary>
        /// The signature input is each pair sorted by key and written as key=value&amp; (empty
        /// values included), then "key=" plus the terminal key, hashed with MD5 and upper-cased.
        /// For example, {version=1, nonce_str=ab} with key K hashes
        /// "nonce_str=ab&amp;version=1&amp;key=K". Callers must sign before adding url_sig so the
        /// signature does not cover itself. CheckReturnSign reuses this method to verify replies.
        /// </summary>
        private static string CalcSign(Dictionary<string, string> a)
        {
            var sortList = a.OrderBy(objDic => objDic.Key);
            StringBuilder sb = new StringBuilder();
            foreach (KeyValuePair<string, string> objDic in sortList)
            {
                sb.Append(objDic.Key + "=" + objDic.Value + "&");
            }
            string s1 = sb.ToString();
            string s = GetTerminalKey();
            return EncryptionUtils.Md5(s1 + "key=" + s).ToUpper();
        }

        //替换支付方式
        private static string replacePayway(string payway)
        {
            // Translates the gateway's pay type codes into the internal constants stored in
            // PaymentResult.PayWay. The digital-currency scan code maps to PAY_DCPAY. Any other
            // value, including null or empty, is returned unchanged, which PayBarcode relies on to
            // detect a blank pay way.
            switch (payway)
            {
                case PAY_PAYWAY.PAY_WECHAT:
                    {
                        return Constants.PAY_WECHAT;
                    }
                case PAY_PAYWAY.PAY_ALIPAY:
                    {
                        return Constants.PAY_ALIPAY;
                    }
                case PAY_PAYWAY.PAY_DCPAY_LESHUA://数币扫码统一走乐刷
                    {
                        return Constants.PAY_DCPAY;
                    }
                case PAY_PAYWAY.PAY_UNIONPAY:
                    {
                        return Constants.PAY_UNIONPAY;
                    }
                default:
                    {
                        return payway;
                    }
            }
        }

        //微信支付超时时间
        private static int getPayTimeOut()
        {
            // Int32.TryParse sets the value to 0 when the setting is missing or not numeric, so
            // the check below restores the default of 10. For example, "abc" gives 0 and then 10,
            // "-5" gives 10, and "30" gives 30. The result is passed as the timeout argument of
            // httpPost for every request.
            int millisecond = 10;
            Int32.TryParse(CommBusiness.systemParam.WechatPayTimeOut, out millisecond);
            if (millisecond <= 0)
            {
                millisecond = 10;
            }
            return millisecond;
        }

        /// <summary>
        /// 支付二维码
        /// </summary>
        /// <param name="billno"></param>
        /// <param name="amount"></param>
        /// <param name="payway"></param>
        /// <returns></returns>
        public static PaymentResult PayQrcode(String billno, String amount, String payway)
        {
            // The result starts as a failure with an empty message. Only a reply with both success
            // codes sets Success.
            PaymentResult paymentResult = new PaymentResult();
            paymentResult.Success = false;
            paymentResult.Message = "";

            try
            {
                String terminalSN = GetTerminalSN();
                String nonceStr = CommBusiness.GetRandomString(32);

                //板卡支付，当订单号不满16位时，8位以后不能超过11位，且字母必须为大写,卡类的订单号为CardNo+UnixTime(10362596835
                //做一下替换处理，用Z替换-，还有UnixTime(10362596835+23:59:59(222222 最大限度的保障15位-
                billno = billno.Replace('-', 'Z');
                // Dashes are replaced with 'Z' so the only dash is the separator added here,
                // followed by the time of day in the "c" format with colons removed. For example,
                // "A-1" at 09:05:07 with no fractional seconds becomes "AZ1-090507". When the time
                // has a fractional part, a dot and seven digits follow, such as "090507.1234567".
                billno = billno + "-" + DateTime.Now.TimeOfDay.ToString("c").Replace(":", "");

                #region 组装二维码请求参数
                // Request fields for a QR-code order. All of them, including the optional
                // store_ip, are covered by the signature computed below.
                Dictionary<string, string> dic = new Dictionary<string, string>();
                dic.Add("version", LeshuaApi.请求版本);
                dic.Add("pay_type", payway);
                dic.Add("channel_order_type", LeshuaApi.支付方式扫码);
                dic.Add("org_code", terminalSN);
                dic.Add("third_order_id", billno);
                dic.Add("total_fee", amount);
                dic.Add("notify_url", notify_url);

                // The terminal IP is sent only when it is not the loopback address. A null return
                // would throw on Equals, and that is reported through the catch.
                String store_ip = CommBusiness.GetExternalIPAddress(true);
                //广告机不需要传终端IP
                if (!store_ip.Equals("127.0.0.1"))
                {
                    dic.Add("store_ip", store_ip);
                }

                dic.Add("trade_type", LeshuaApi.交易类型Micropay);
                dic.Add("nonce_str", nonceStr);
                dic.Add("accept", GetAccept());

                // The signature is computed over every field added so far, then stored as url_sig.
                // Adding any field after this line would leave it unsigned.
                String url_sig = CalcSign(dic);
                dic.Add("url_sig", url_sig);

                // The gateway receives the key-sorted copy, which also contains url_sig.
                Dictionary<String, String> reqPackerParam = SortDictionary(dic);
                #endregion

                // This log line includes url_sig, because dic already holds it.
                Log4NetService.NotesToFile("生成二维码:" + LeshaURI + String.Concat(from a in dic select a.Key + "=" + a.Value + "&").TrimEnd('&') + ConstantMessages.HttpPOSTUtilsSuccess);
                // A direct post with no waiting dialog, unlike PayBarcode, which goes through
                // HttpRequestLoading.
                var result = HttpUtils.httpPost(LeshaURI, reqPackerParam, getPayTimeOut());

                Log4NetService.NotesToFile("PayQrcode return:" + result + ConstantMessages.HttpPOSTUtilsSuccess);
                // A blank reply leaves Success false with an empty message. addStorenameAndSN
                // keeps it empty, so callers see a failure with no text and no exception flag.
                if (!String.IsNullOrWhiteSpace(result))
                {
                    XmlDocument xmlDoc = new XmlDocument();
                    xmlDoc.LoadXml(result);
                    // Fields are read as children of the document's first node. Any missing
                    // required element throws NullReferenceException, which the outer catch turns
                    // into the message.
                    XmlNode root = xmlDoc.FirstChild;
                    // result_code "0" means the request itself was accepted. sub_result_code
                    // "000000" then means the business operation succeeded. Each level has its own
                    // message field for failures.
                    if (root.SelectSingleNode("result_code").InnerText.Equals("0"))
                    {
                        if (root.SelectSingleNode("sub_result_code").InnerText.Equals("000000"))
                        {
                            paymentResult.Success = true;
                            paymentResult.OrderNo = root.SelectSingleNode("order_id").InnerText;
                            // bus_data carries the content the caller turns into the QR code shown
                            // to the customer.
                            paymentResult.QrCode = root.SelectSingleNode("bus_data").InnerText;
                            paymentResult.PaymentNo = root.SelectSingleNode("third_order_id").InnerText;
                            paymentResult.PayWay = replacePayway(payway);
                        }
                        else
                        {
                            paymentResult.Message = root.SelectSingleNode("sub_result_message").InnerText;
                        }
                    }
                    else
                    {
                        paymentResult.Message = root.SelectSingleNode("result_message").InnerText;
                    }
                }
            }
            catch (Exception e)
            {
                // Every failure, from network errors to XML parse errors and missing nodes, ends
                // up only as the message. PayQrcode does not set the exception flags.
                paymentResult.Message = e.Message;
                Log4NetService.NotesToFile("PayQrcode error:" + e.ToString());
            }
            // Appends the store terminal number to non-empty messages.
            paymentResult.Message = addStorenameAndSN(paymentResult.Message);
            return paymentResult;
        }


        /// <summary>
        /// 被扫Barcode
        /// </summary>
        /// <param name="billno"></param>
        /// <param name="amount"></param>
        /// <param name="payway"></param>
        /// <returns></returns>
        public static PaymentResult PayBarcode(String billno, String amount, String auth_code, String payway, ObservableCollection<t_sale_detail_tmpDto> detailList)
        {
            PaymentResult paymentResult = new PaymentResult();
            paymentResult.Success = false;
            paymentResult.Message = "";

            try
            {
                String terminalSN = GetTerminalSN();
                String nonceStr = CommBusiness.GetRandomString(32);

                //板卡支付，当订单号不满16位时，8位以后不能超过11位，且字母必须为大写,卡类的订单号为CardNo+UnixTime(10362596835
                //做一下替换处理，用Z替换-，还有UnixTime(10362596835+23:59:59(222222 最大限度的保障15位-
                billno = billno.Replace('-', 'Z');
                billno = billno + "-" + DateTime.Now.TimeOfDay.ToString("c").Replace(":", "");
                // The transformed number is stored for GetClientSNNew before the request is sent,
                // so it is set even when the payment later fails.
                clientsn = billno;


                #region 组装二维码请求参数
                // Barcode payment fields. Unlike PayQrcode there is no trade_type, and the scanned
                // customer code goes in auth_code.
                Dictionary<string, string> dic = new Dictionary<string, string>();
                dic.Add("version", LeshuaApi.请求版本);
                dic.Add("pay_type", payway);

                dic.Add("org_code", terminalSN);
                dic.Add("third_order_id", billno);
                dic.Add("total_fee", amount);
                dic.Add("notify_url", notify_url);

                String store_ip = CommBusiness.GetExternalIPAddress(true);
                //广告机不需要传终端IP
                if (!store_ip.Equals("127.0.0.1"))
                {
                    dic.Add("store_ip", store_ip);
                }

                // channel_order_type marks this order as a micropay (customer-presented code)
                // order.
                dic.Add("channel_order_type", LeshuaApi.支付方式Micropay);
                dic.Add("auth_code", auth_code);
                dic.Add("nonce_str", nonceStr);
                dic.Add("accept", GetAccept());

                //微信结算价传SKU最高级商品编码和单价
                if (payway == PAY_PAYWAY.PAY_WECHAT && CommBusiness.systemParam.uploadWXGoodsFlag == "2" && detailList != null)
                {
                    String goods_detail_wx = GetWXGoodsDetail(detailList);
                    if (!string.IsNullOrWhiteSpace(goods_detail_wx))
                    {
                        dic.Add("goods_detail", goods_detail_wx);
                    }
                }

                //支付宝结算价传SKU最高级商品编码和单价
                if (payway == PAY_PAYWAY.PAY_ALIPAY && CommBusiness.systemParam.uploadZFBGoodsFlag == "2" && detailList != null)
                {
                    String goods_detail_zfb = GetZFBGoodsDetail(detailList);
                    if (!string.IsNullOrWhiteSpace(goods_detail_zfb))
                    {
                        dic.Add("alipay_goods_detail", goods_detail_zfb);
                    }
                }

                // An unsigned copy is taken before url_sig is added, so the log line below omits
                // the signature.
                Dictionary<string, string> dicParam = new Dictionary<string, string>(dic);
                //计算签名
                String url_sig = CalcSign(dic);
                dic.Add("url_sig", url_sig);
                Dictionary<String, String> reqPackerParam = SortDictionary(dic);
                #endregion

                Log4NetService.NotesToFile("扫码支付:" + LeshaURI + JoinParams(dicParam) + ConstantMessages.HttpPOSTUtilsSuccess);

                // The post runs behind a waiting dialog. If that dialog ends with false, an empty
                // string comes back, which the blank-reply branch below treats as a web exception.
                var result = HttpRequestLoading(LeshaURI, reqPackerParam, ConstantMessages.AliPayingWarning, getPayTimeOut());

                Log4NetService.NotesToFile("PayBarcode return:" + result + ConstantMessages.HttpPOSTUtilsSuccess);
                if (!String.IsNullOrWhiteSpace(result))
                {
                    XmlDocument xmlDoc = new XmlDocument();
                    xmlDoc.LoadXml(result);
                    XmlNode root = xmlDoc.FirstChild;
                    if (root.SelectSingleNode("result_code").InnerText.Equals("0"))
                    {
                        if (root.SelectSingleNode("sub_result_code").InnerText.Equals("000000"))
                        {
                            paymentResult.Success = true;
                            paymentResult.OrderNo = root.SelectSingleNode("order_id").InnerText;
                            paymentResult.PaymentNo = root.SelectSingleNode("third_order_id").InnerText;
                            paymentResult.PayWay = replacePayway(payway);
                            // When the requested pay way maps to a blank value, the pay type
                            // reported in the reply is used instead.
                            if (string.IsNullOrWhiteSpace(paymentResult.PayWay) && root.SelectSingleNode("pay_type") != null)
                            {
                                paymentResult.PayWay = replacePayway(root.SelectSingleNode("pay_type").InnerText);
                            }
                            paymentResult.ClientSN = paymentResult.PaymentNo;
                            // order_status is parsed only when present. A non-numeric value makes
                            // Convert.ToInt32 throw, and the generic catch marks the result
                            // IsException.
                            if (root.SelectSingleNode("order_status") != null && !string.IsNullOrWhiteSpace(root.SelectSingleNode("order_status").InnerText))
                            {
                                paymentResult.LeShuaOrderStatus = Convert.ToInt32(root.SelectSingleNode("order_status").InnerText);
                                // Only a reply reporting a completed payment has its signature
                                // checked. A bad signature turns the call back into a failure.
                                // Either outcome is also written to the global
                                // CommBusiness.WhechatPayCheckSignSuccess flag, which holds
                                // whichever check ran last.
                                if (paymentResult.LeShuaOrderStatus == (int)LeshuaApi.WXPayState.WXPAYSTATE_SUCCESS)
                                {
                                    if (!CheckReturnSign(xmlDoc))
                                    {
                                        paymentResult.Success = false;
                                        paymentResult.Message = ConstantMessages.PaySignInvalidWarning;
                                        CommBusiness.WhechatPayCheckSignSuccess = false;
                                    }
                                    else
                                    {
                                        CommBusiness.WhechatPayCheckSignSuccess = true;
                                    }
                                }
                            }
                            // Even on success the gateway's sub-message is passed on.
                            // addStorenameAndSN then gives it the store suffix.
                            if (root.SelectSingleNode("sub_result_message") != null && !string.IsNullOrWhiteSpace(root.SelectSingleNode("sub_result_message").InnerText))
                            {
                                paymentResult.Message = root.SelectSingleNode("sub_result_message").InnerText;
                            }
                            // The WeChat-specific fields are optional. Each is copied only when
                            // present and non-blank.
                            if (root.SelectSingleNode("transaction_id") != null && !string.IsNullOrWhiteSpace(root.SelectSingleNode("transaction_id").InnerText))
                            {
                                paymentResult.wx_transaction_id = root.SelectSingleNode("transaction_id").InnerText;
                            }
                            if (root.SelectSingleNode("sub_mch_id") != null && !string.IsNullOrWhiteSpace(root.SelectSingleNode("sub_mch_id").InnerText))
                            {
                                paymentResult.wx_sub_merchant_id = root.SelectSingleNode("sub_mch_id").InnerText;
                            }
                            if (root.SelectSingleNode("mch_id") != null && !string.IsNullOrWhiteSpace(root.SelectSingleNode("mch_id").InnerText))
                            {
                                paymentResult.wx_merchant_id = root.SelectSingleNode("mch_id").InnerText;
                            }
                            // sub_openid takes precedence, and open_id is used only when
                            // sub_openid is absent or blank.
                            if (root.SelectSingleNode("sub_openid") != null && !string.IsNullOrWhiteSpace(root.SelectSingleNode("sub_openid").InnerText))
                            {
                                paymentResult.wx_openid = root.SelectSingleNode("sub_openid").InnerText;
                            }
                            else if (root.SelectSingleNode("open_id") != null && !string.IsNullOrWhiteSpace(root.SelectSingleNode("open_id").InnerText))
                            {
                                paymentResult.wx_openid = root.SelectSingleNode("open_id").InnerText;
                            }
                        }
                        else
                        {
                            // A business failure still returns third_order_id as PaymentNo and
                            // ClientSN, so the caller can query or close the order. A missing
                            // element throws into the generic catch.
                            paymentResult.Message = root.SelectSingleNode("sub_result_message").InnerText;
                            paymentResult.PaymentNo = root.SelectSingleNode("third_order_id").InnerText;
                            paymentResult.ClientSN = paymentResult.PaymentNo;
                        }
                    }
                    else
                    {
                        paymentResult.Message = root.SelectSingleNode("result_message").InnerText;
                    }
                }
                else
                {
                    // A blank reply, including a cancelled waiting dialog, counts as a web
                    // exception. This lets the auto-query rule below treat it as an order in
                    // progress.
                    paymentResult.IsWebException = true;
                    paymentResult.Message = "请求无任何返回";
                }
            }
            catch (WebException e)
            {
                paymentResult.IsWebException = true;
                paymentResult.Message = e.Message;
                if (e.Status == WebExceptionStatus.NameResolutionFailure || e.Status == WebExceptionStatus.ConnectFailure)
                {
                    paymentResult.IsConnectServerFail = true;
                }
                Log4NetService.NotesToFile("Web请求异常!Code:" + e.Status.ToString() + " " + e.ToString());
            }
            catch (Exception e)
            {
                paymentResult.IsException = true;
                paymentResult.Message = e.Message;
                Log4NetService.NotesToFile("PayBarcode error:" + e.ToString());
            }

            // Set on every path to billno as it stands at this point. If an exception happened
            // before the transformation, this is the untransformed input.
            paymentResult.ClientSNCheck = billno;//发起支付的ClientSN
            paymentResult.Message = addStorenameAndSN(paymentResult.Message);

            //微信超时查询默认返回下单中，待查询下单状态
            if (CommBusiness.systemParam.WechatPayTimeOutAutoQuery == "1" && paymentResult.IsWebException == true && paymentResult.IsConnectServerFail == false)
            {
                paymentResult.Success = true;
                paymentResult.LeShuaOrderStatus = 0;//下单中，查询支付结果
                paymentResult.PaymentNo = billno;
                paymentResult.ClientSN = billno;
            }
            return paymentResult;
        }


        /// <summary>
        /// 查询
        /// </summary>
        /// <param name="third_order_id"></param>
        /// <returns></returns>
        public static PaymentResult PayQuery(String third_order_id)
        {
            PaymentResult paymentResult = new PaymentResult();
            paymentResult.Success = false;
            paymentResult.Message = "";

            try
            {
                String terminalSN = GetTerminalSN();
                String nonceStr = CommBusiness.GetRandomString(32);
                // dicParam is the dictionary sent, and dic is an unsigned copy used for signing
                // and for the log line.
                Dictionary<string, string> dicParam = new Dictionary<string, string>()
                {
                    {"version",LeshuaApi.请求版本},
                    {"org_code",terminalSN},
                    {"third_order_id",third_order_id},
                    {"nonce_str",nonceStr},
                };
                var dic = new Dictionary<string, string>(dicParam);
                String url_sig = CalcSign(dic);
                // The signature goes only into the sent dictionary, so the log line below omits
                // it.
                dicParam.Add("url_sig", url_sig);
                Dictionary<String, String> reqPackerParam = SortDictionary(dicParam);

                Log4NetService.NotesToFile("订单查询:" + LeshaURI + JoinParams(dic) + ConstantMessages.HttpPOSTUtilsSuccess);

                var result = HttpUtils.httpPost(LeshaURI, reqPackerParam, getPayTimeOut());

                Log4NetService.NotesToFile("PayQuery return:" + result + ConstantMessages.HttpPOSTUtilsSuccess);
                if (!String.IsNullOrWhiteSpace(result))
                {
                    XmlDocument xmlDoc = new XmlDocument();
                    xmlDoc.LoadXml(result);
                    XmlNode root = xmlDoc.FirstChild;
                    // order_status, order_id, third_order_id, total_fee and pay_type are all
                    // required in a successful reply. If any is missing, the outer catch leaves
                    // Success false.
                    if (root.SelectSingleNode("result_code").InnerText.Equals("0"))
                    {
                        if (root.SelectSingleNode("sub_result_code").InnerText.Equals("000000"))
                        {
                            paymentResult.Success = true;
                            paymentResult.LeShuaOrderStatus = Convert.ToInt32(root.SelectSingleNode("order_status").InnerText);
                            paymentResult.OrderNo = root.SelectSingleNode("order_id").InnerText;
                            paymentResult.PaymentNo = root.SelectSingleNode("third_order_id").InnerText;
                            paymentResult.Amount = root.SelectSingleNode("total_fee").InnerText;
                            paymentResult.PayWay = replacePayway(root.SelectSingleNode("pay_type").InnerText);
                            paymentResult.ClientSN = paymentResult.PaymentNo;
                            if (root.SelectSingleNode("sub_result_message") != null)
                            {
                                paymentResult.Message = root.SelectSingleNode("sub_result_message").InnerText;
                            }
                            // A paid order whose reply signature fails is not turned into a
                            // failure here. Success stays true, and the status changes to the
                            // exception-success state with the invalid-signature message, so
                            // callers must check LeShuaOrderStatus.
                            if (paymentResult.LeShuaOrderStatus == (int)LeshuaApi.WXPayState.WXPAYSTATE_SUCCESS)
                            {
                                if (!CheckReturnSign(xmlDoc))
                                {
                                    paymentResult.LeShuaOrderStatus = (int)LeshuaApi.WXPayState.WXPAYSTATE_EXCEPTIONSUCCESS;
                                    paymentResult.Message = ConstantMessages.PaySignInvalidWarning;
                                    CommBusiness.WhechatPayCheckSignSuccess = false;
                                }
                                else
                                {
                                    CommBusiness.WhechatPayCheckSignSuccess = true;
                                }
                            }

                            //微信查询新增参数
                            if (root.SelectSingleNode("transaction_id") != null && !string.IsNullOrWhiteSpace(root.SelectSingleNode("transaction_id").InnerText))
                            {
                                paymentResult.wx_transaction_id = root.SelectSingleNode("transaction_id").InnerText;
                            }
                            if (root.SelectSingleNode("sub_mch_id") != null && !string.IsNullOrWhiteSpace(root.SelectSingleNode("sub_mch_id").InnerText))
                            {
                                paymentResult.wx_sub_merchant_id = root.SelectSingleNode("sub_mch_id").InnerText;
                            }
                            if (root.SelectSingleNode("mch_id") != null && !string.IsNullOrWhiteSpace(root.SelectSingleNode("mch_id").InnerText))
                            {
                                paymentResult.wx_merchant_id = root.SelectSingleNode("mch_id").InnerText;
                            }
                            if (root.SelectSingleNode("sub_openid") != null && !string.IsNullOrWhiteSpace(root.SelectSingleNode("sub_openid").InnerText))
                            {
                                paymentResult.wx_openid = root.SelectSingleNode("sub_openid").InnerText;
                            }
                            else if (root.SelectSingleNode("open_id") != null && !string.IsNullOrWhiteSpace(root.SelectSingleNode("open_id").InnerText))
                            {
                                paymentResult.wx_openid = root.SelectSingleNode("open_id").InnerText;
                            }
                        }
                        else
                        {
                            // Any business error in a query marks the order closed and returns the
                            // code in ErrorCode. sub_result_code was already read above, so this
                            // branch is reached only when that element exists.
                            if (root.SelectSingleNode("sub_result_code") != null)
                            {
                                paymentResult.ErrorCode = root.SelectSingleNode("sub_result_code").InnerText;
                                paymentResult.LeShuaOrderStatus = (int)LeshuaApi.WXPayState.WXPAYSTATE_CLOSE;//查询错误关闭订单
                            }
                            paymentResult.Message = root.SelectSingleNode("sub_result_message").InnerText;
                        }
                    }
                    else
                    {
                        paymentResult.Message = root.SelectSingleNode("result_message").InnerText;
                    }
                }
                else
                {
                    // A blank reply sets only a message. No exception flag is set, unlike
                    // PayBarcode.
                    paymentResult.Message = "请求无任何返回";
                }

            }
            catch (Exception e)
            {
                paymentResult.Message = e.Message;
                Log4NetService.NotesToFile("PayQuery error:" + e.ToString());
            }
            paymentResult.Message = addStorenameAndSN(paymentResult.Message);
            return paymentResult;
        }

        /// <summary>
        /// 退款
        /// </summary>
        /// <param name="third_order_id"></param>
        /// <param name="leshua_order_id"></param>
        /// <param name="refund_amount"></param>
        /// <returns></returns>
        public static PaymentResult Refund(String third_order_id, String leshua_order_id, String refund_amount)
        {
            PaymentResult paymentResult = new PaymentResult();
            paymentResult.Success = false;
            paymentResult.Message = "";

            try
            {
                String terminalSN = GetTerminalSN();
                String nonce_str = CommBusiness.GetRandomString(32);
                // A new refund number is generated on each call, so calling Refund again for the
                // same order sends a different out_refund_no.
                String out_refund_no = GetMerchantRefundId();


                Dictionary<string, string> dicParam = new Dictionary<string, string>()
                {
                    {"version",LeshuaApi.请求版本},
                    {"org_code",terminalSN},
                    {"third_order_id",third_order_id},
                    {"order_id",leshua_order_id},
                    {"refund_amount",refund_amount},
                    {"out_refund_no",out_refund_no},
                    {"nonce_str",nonce_str},
                };
                // The unsigned copy is used for signing and logging, and dicParam, with url_sig
                // added, is what gets sent.
                var dic = new Dictionary<string, string>(dicParam);
                String url_sig = CalcSign(dic);
                dicParam.Add("url_sig", url_sig);

                // The identifiers, including the generated refund number, are put on the result
                // before the request, so callers have them for RefundQuery even when the request
                // fails or throws.
                paymentResult.OrderNo = leshua_order_id;
                paymentResult.PaymentNo = third_order_id;
                paymentResult.MerchantRefundId = out_refund_no;
                Dictionary<String, String> reqPackerParam = SortDictionary(dicParam);
                Log4NetService.NotesToFile("订单退款:" + LeshaURI + JoinParams(dic) + ConstantMessages.HttpPOSTUtilsSuccess);

                var result = HttpUtils.httpPost(LeshaURI, reqPackerParam, getPayTimeOut());
                Log4NetService.NotesToFile("Refund return:" + result + ConstantMessages.HttpPOSTUtilsSuccess);
                if (!String.IsNullOrWhiteSpace(result))
                {
                    XmlDocument xmlDoc = new XmlDocument();
                    xmlDoc.LoadXml(result);
                    XmlNode root = xmlDoc.FirstChild;
                    if (root.SelectSingleNode("result_code").InnerText.Equals("0"))
                    {
                        if (root.SelectSingleNode("sub_result_code").InnerText.Equals("000000"))
                        {
                            paymentResult.Success = true;
                            // third_order_id is a placeholder for the refund number and is
                            // replaced below whenever the reply contains refund_id.
                            paymentResult.RefundOrderNo = root.SelectSingleNode("third_order_id").InnerText;
                            paymentResult.OrderNo = leshua_order_id;
                            paymentResult.PaymentNo = third_order_id;
                            // The refund number echoed by the gateway is preferred. The locally
                            // generated one is kept when the reply omits it.
                            if (root.SelectSingleNode("out_refund_no") != null)
                            {
                                paymentResult.MerchantRefundId = root.SelectSingleNode("out_refund_no").InnerText;
                            }
                            else
                            {
                                paymentResult.MerchantRefundId = out_refund_no;
                            }
                            if (root.SelectSingleNode("refund_id") != null)
                            {
                                paymentResult.RefundOrderNo = root.SelectSingleNode("refund_id").InnerText;
                            }
                        }
                        else
                        {
                            paymentResult.Message = root.SelectSingleNode("sub_result_message").InnerText;
                        }
                    }
                    else
                    {
                        paymentResult.Message = root.SelectSingleNode("result_message").InnerText;
                    }
                }
                else
                {
                    paymentResult.Message = "请求无任何返回";
                }
            }
            catch (Exception e)
            {
                paymentResult.Message = e.Message;
                Log4NetService.NotesToFile("Refund error:" + e.ToString());
            }
            paymentResult.Message = addStorenameAndSN(paymentResult.Message);
            return paymentResult;
        }

        /// <summary>
        /// 退款查询
        /// </summary>
        /// <param name="third_order_id"></param>
        /// <returns></returns>
        public static PaymentResult RefundQuery(String third_order_id, String leshua_order_id, PaymentResult queryResult)
        {
            PaymentResult paymentResult = new PaymentResult();
            paymentResult.Success = false;
            paymentResult.Message = "";
            try
            {
                String terminalSN = GetTerminalSN();
                String nonce_str = CommBusiness.GetRandomString(32);
                Dictionary<string, string> dic = new Dictionary<string, string>();
                dic.Add("version", LeshuaApi.请求版本);
                dic.Add("org_code", terminalSN);
                dic.Add("third_order_id", third_order_id);
                dic.Add("order_id", leshua_order_id);
                // queryResult must be non-null and carry the MerchantRefundId from Refund. A null
                // queryResult throws into the catch. refund_id is sent only when a gateway refund
                // number is known.
                dic.Add("out_refund_no", queryResult.MerchantRefundId);
                if (!String.IsNullOrWhiteSpace(queryResult.RefundOrderNo))
                {
                    dic.Add("refund_id", queryResult.RefundOrderNo);//可为空 
                }
                dic.Add("nonce_str", nonce_str);
                // dicParam is an unsigned copy kept only for the log line, and dic with url_sig is
                // sent.
                Dictionary<string, string> dicParam = new Dictionary<string, string>(dic);
                String url_sig = CalcSign(dic);
                dic.Add("url_sig", url_sig);
                Dictionary<String, String> reqPackerParam = SortDictionary(dic);

                Log4NetService.NotesToFile("退款查询:" + LeshaURI + JoinParams(dicParam) + ConstantMessages.HttpPOSTUtilsSuccess);

                var result = HttpUtils.httpPost(LeshaURI, reqPackerParam, getPayTimeOut());
                Log4NetService.NotesToFile("PayQuery return:" + result + ConstantMessages.HttpPOSTUtilsSuccess);
                if (!String.IsNullOrWhiteSpace(result))
                {
                    XmlDocument xmlDoc = new XmlDocument();
                    xmlDoc.LoadXml(result);
                    XmlNode root = xmlDoc.FirstChild;
                    if (root.SelectSingleNode("result_code").InnerText.Equals("0"))
                    {
                        if (root.SelectSingleNode("sub_result_code").InnerText.Equals("000000"))
                        {
                            paymentResult.Success = true;
                            // Once the codes report success, Success stays true even if reading an
                            // optional field fails. That error is only logged, and the fields read
                            // before it are kept.
                            try
                            {
                                if (root.SelectSingleNode("refund_id") != null)
                                {
                                    paymentResult.RefundOrderNo = root.SelectSingleNode("refund_id").InnerText;
                                }
                                if (root.SelectSingleNode("refund_status") != null)
                                {
                                    // The refund status is returned in LeShuaOrderStatus, the same
                                    // property that payment calls use for order status.
                                    paymentResult.LeShuaOrderStatus = Convert.ToInt32(root.SelectSingleNode("refund_status").InnerText);
                                }
                                if (root.SelectSingleNode("order_id") != null)
                                {
                                    paymentResult.OrderNo = root.SelectSingleNode("order_id").InnerText;
                                }
                                if (root.SelectSingleNode("third_order_id") != null)
                                {
                                    paymentResult.PaymentNo = root.SelectSingleNode("third_order_id").InnerText;
                                }
                                if (root.SelectSingleNode("refund_fee") != null)
                                {
                                    paymentResult.Amount = root.SelectSingleNode("refund_fee").InnerText;
                                }

                            }
                            catch (Exception e)
                            {
                                Log4NetService.NotesToFile("RefundQuery error:" + e.ToString());
                            }
                        }
                        else
                        {
                            // ErrorCode carries the business error code, and no order status is
                            // set here, unlike PayQuery.
                            if (root.SelectSingleNode("sub_result_code") != null)
                            {
                                paymentResult.ErrorCode = root.SelectSingleNode("sub_result_code").InnerText;
                            }
                            paymentResult.Message = root.SelectSingleNode("sub_result_message").InnerText;
                        }
                    }
                    else
                    {
                        paymentResult.Message = root.SelectSingleNode("result_message").InnerText;
                    }


                }
                else
                {
                    paymentResult.Message = "请求无任何返回";
                }

            }
            catch (Exception e)
            {
                paymentResult.Message = e.Message;
                Log4NetService.NotesToFile("PayQuery error:" + e.ToString());
            }

            paymentResult.Message = addStorenameAndSN(paymentResult.Message);
            return paymentResult;
        }

        /// <summary>
        /// 关闭订单
        /// </summary>
        /// <returns></returns>
        public static PaymentResult CloseOrder(String third_order_id)
        {
            PaymentResult paymentResult = new PaymentResult();
            paymentResult.Success = false;
            paymentResult.Message = "";

            try
            {
                String terminalSN = GetTerminalSN();
                String nonce_str = CommBusiness.GetRandomString(32);

                Dictionary<string, string> dic = new Dictionary<string, string>();
                dic.Add("version", LeshuaApi.请求版本);
                dic.Add("org_code", terminalSN);
                dic.Add("third_order_id", third_order_id);
                dic.Add("nonce_str", nonce_str);
                // Signed before url_sig is added. Here dic is both sent, through the sorted copy,
                // and logged, so this log line includes the signature.
                String url_sig = CalcSign(dic);
                dic.Add("url_sig", url_sig);
                Dictionary<String, String> reqPackerParam = SortDictionary(dic);

                Log4NetService.NotesToFile("关闭订单:" + LeshaURI + JoinParams(dic) + ConstantMessages.HttpPOSTUtilsSuccess);

                var result = HttpUtils.httpPost(LeshaURI, reqPackerParam, getPayTimeOut());
                Log4NetService.NotesToFile("CloseOrder return:" + result + ConstantMessages.HttpPOSTUtilsSuccess);
                if (!String.IsNullOrWhiteSpace(result))
                {
                    XmlDocument xmlDoc = new XmlDocument();
                    xmlDoc.LoadXml(result);
                    XmlNode root = xmlDoc.FirstChild;
                    if (root.SelectSingleNode("result_code").InnerText.Equals("0"))
                    {
                        if (root.SelectSingleNode("sub_result_code").InnerText.Equals("000000"))
                        {
                            paymentResult.Success = true;
                            // order_status, order_id, third_order_id and total_fee are required in
                            // a successful close reply, and pay_type is optional.
                            paymentResult.LeShuaOrderStatus = Convert.ToInt32(root.SelectSingleNode("order_status").InnerText);
                            paymentResult.OrderNo = root.SelectSingleNode("order_id").InnerText;
                            paymentResult.PaymentNo = root.SelectSingleNode("third_order_id").InnerText;
                            paymentResult.Amount = root.SelectSingleNode("total_fee").InnerText;
                            if (root.SelectSingleNode("pay_type") != null)
                            {
                                paymentResult.PayWay = replacePayway(root.SelectSingleNode("pay_type").InnerText);
                            }
                            //超时关闭，提交支付流水号
                            paymentResult.ClientSN = paymentResult.PaymentNo;
                        }
                        else
                        {
                            // A rejected close still returns the gateway's order number when
                            // present, so the caller can keep tracking the payment.
                            paymentResult.ErrorCode = root.SelectSingleNode("sub_result_code").InnerText;
                            paymentResult.Message = root.SelectSingleNode("sub_result_message").InnerText;
                            if (root.SelectSingleNode("third_order_id") != null)
                            {
                                paymentResult.PaymentNo = root.SelectSingleNode("third_order_id").InnerText;
                                paymentResult.ClientSN = paymentResult.PaymentNo;
                            }
                        }
                    }
                    else
                    {
                        paymentResult.Message = root.SelectSingleNode("result_message").InnerText;
                    }
                }
                else
                {
                    // A blank reply is reported with XmlDocumentNullWarning rather than the plain
                    // "no reply" text used by the other methods.
                    paymentResult.Message = ConstantMessages.XmlDocumentNullWarning;
                }
            }
            catch (WebException e)
            {
                // Unlike PayBarcode, a web error here sets only IsWebException, without separating
                // connection failures.
                paymentResult.Message = e.Message;
                paymentResult.IsWebException = true;
                Log4NetService.NotesToFile("CloseOrder error:" + e.ToString());
            }
            catch (Exception e)
            {
                paymentResult.Message = e.Message;
                Log4NetService.NotesToFile("CloseOrder error:" + e.ToString());
            }
            paymentResult.Message = addStorenameAndSN(paymentResult.Message);
            return paymentResult;
        }

        /// <summary>
        /// 附加门店名称和终端号
        /// </summary>
        /// <param name="msg"></param>
        /// <returns></returns>
        private static string addStorenameAndSN(string msg)
        {
            // Blank messages are returned unchanged, so a successful call with no text stays
            // empty. The suffix uses the store's terminalsn, which can differ from the machine
            // number that GetTerminalSN sends as org_code.
            if (!String.IsNullOrWhiteSpace(msg))
            {
                return msg + ",门店:" + CommBusiness.systemParam.StoreInfo.terminalsn + "";
            }
            return msg;
        }

        /// <summary>
        /// 当前交易的唯一订单号
        /// </summary>
        /// <returns></returns>
        public static string GetClientSNNew()
        {
            // Returns the transformed order number of the last PayBarcode call in this process, or
            // null before any barcode payment. The value is shared, so a concurrent payment
            // overwrites it.
            return clientsn;
        }

        /// <summary>
        /// 获取退款单号   终端号+yyyyMMddHHmmssfff+12位随机字符
        /// </summary>
        /// <returns></returns>
        public static string GetMerchantRefundId()
        {
            // Made of the machine number, a 17-digit timestamp down to milliseconds, and 12 random
            // characters, so the result is the machine number's length plus 29 characters long.
            return CommBusiness.GetMachNo() + DateTime.Now.ToString("yyyyMMddHHmmssfff") + CommBusiness.GetRandomString(12);
        }

        //微信传结算价，字符串转字典
        public static string GetWXGoodsDetail(ObservableCollection<t_sale_detail_tmpDto> list)
        {

            // Builds {"goodsDetail":[...]} with one entry per sale line whose code has 13
            // characters after trimming and begins with "02". The prefix test runs on the
            // untrimmed code. Returns "" when no line qualifies, and PayBarcode then sends
            // nothing.
            List<Dictionary<Object, Object>> arrayList = new List<Dictionary<Object, Object>>();

            foreach (t_sale_detail_tmpDto tmp in list)
            {
                //厂商商品编码(EAN-13，且以02开头，是SKU商品编码)
                if (!string.IsNullOrWhiteSpace(tmp.productcode) && tmp.productcode.Trim().Length == 13 && tmp.productcode.StartsWith("02"))
                {
                    Dictionary<Object, Object> dic = new Dictionary<Object, Object>();
                    dic.Add("goods_id", tmp.productcode);//厂商商品编码(EAN)
                    dic.Add("goods_name", ReplaceProductName(tmp.productname));//去除商品的促销描述
                    // The quantity is truncated to an int, so 1.5 is sent as 1.
                    dic.Add("quantity", (int)(tmp.qty));//数量
                    // The unit price is sent as an integer in cents: rounded to two decimals,
                    // multiplied by 100 and truncated. For example, 2.5 becomes 250.
                    dic.Add("unit_price", (int)(Math.Round(tmp.rrprice, 2) * 100));//原始单价rrprice
                    arrayList.Add(dic);
                }
            }
            if (arrayList.Count > 0)
            {
                Dictionary<Object, Object> dicObject = new Dictionary<Object, Object>();
                dicObject.Add("goodsDetail", arrayList);
                return JsonConvert.SerializeObject(dicObject);
            }
            return "";
        }

        //支付宝传结算价，字符串转字典
        public static string GetZFBGoodsDetail(ObservableCollection<t_sale_detail_tmpDto> list)
        {

            // Same selection as the WeChat version but for codes beginning with "04", serialized
            // under the key alipay_goods_detail.
            List<Dictionary<Object, Object>> arrayList = new List<Dictionary<Object, Object>>();

            foreach (t_sale_detail_tmpDto tmp in list)
            {
                //厂商商品编码(EAN-13，且以04开头，是SKU商品编码)
                if (!string.IsNullOrWhiteSpace(tmp.productcode) && tmp.productcode.Trim().Length == 13 && tmp.productcode.StartsWith("04"))
                {
                    Dictionary<Object, Object> dic = new Dictionary<Object, Object>();
                    dic.Add("goods_id", tmp.productcode);//厂商商品编码(EAN)
                    dic.Add("goods_name", ReplaceProductName(tmp.productname));
                    // Unlike the WeChat version, the quantity is sent unconverted, and the unit
                    // price is a string in currency units rounded to two decimals, so 2.5 is sent
                    // as "2.5".
                    dic.Add("quantity", tmp.qty);//数量
                    dic.Add("unit_price", Math.Round(tmp.rrprice, 2).ToString());//原始单价rrprice
                    arrayList.Add(dic);
                }
            }
            if (arrayList.Count > 0)
            {
                Dictionary<Object, Object> dicObject = new Dictionary<Object, Object>();
                dicObject.Add("alipay_goods_detail", arrayList);
                return JsonConvert.SerializeObject(dicObject);
            }
            return "";
        }


        //校验返回结果的签名：除key、sign、nonce_str外的字段按名称排序拼接后加上key做MD5，与返回的sign比较
        public static bool CheckReturnSign(XmlDocument xmlDoc)
        {
            // A missing or blank sign element fails the check before any hashing.
            String sign = "";
            XmlNode root = xmlDoc.FirstChild;
            if (root.SelectSingleNode("sign") != null && !string.IsNullOrWhiteSpace(root.SelectSingleNode("sign").InnerText))
            {
                sign = root.SelectSingleNode("sign").InnerText;
            }
            if (string.IsNullOrWhiteSpace(sign))
            {
                Log4NetService.NotesToFile("微信支付返回验签失败：sign为空");
                return false;
            }

            Dictionary<String, String> dic = new Dictionary<String, String>();
            // Every child of the document element takes part except key, sign and nonce_str. Two
            // elements with the same name make Dictionary.Add throw, and the exception propagates
            // to the caller.
            foreach (XmlNode node in xmlDoc.DocumentElement.ChildNodes)
            {
                if (!node.Name.Equals("key") && !node.Name.Equals("sign") && !node.Name.Equals("nonce_str"))
                {
                    dic.Add(node.Name, node.InnerText);
                }
            }
            // The expected value is recomputed with the same terminal key used for requests. The
            // comparison is case-sensitive against CalcSign's upper-case hex.
            String calcSign = CalcSign(dic);
            if (calcSign.Equals(sign))
            {
                return true;
            }
            Log4NetService.NotesToFile("微信支付返回验签失败：sign值校验失败");
            return false;
        }

        /// <summary>
        /// Removes fixed promotional fragments from product names before they go into goods detail.
        /// Each fragment is checked independently, and String.Replace removes every occurrence.
        /// Null or blank names are returned unchanged.
        /// </summary>
        public static string ReplaceProductName(string productName)
        {
            String name = productName;
            if (String.IsNullOrWhiteSpace(name))
            {
                return name;
            }

            //删除特殊产品名称中的促销描述
            if (name.IndexOf("-525ml款") >= 0)
            {
                name = name.Replace("-525ml款", "");
            }

            if (name.IndexOf("-芯悠白男士洗发露 L-F") >= 0)
            {
                name = name.Replace("-芯悠白男士洗发露 L-F", "");
            }

            if (name.IndexOf("（清新保湿）头发水露ippp") >= 0)
            {
                name = name.Replace("（清新保湿）头发水露ippp", "");
            }
            if (name.IndexOf("-芯悠白洗发露（清爽控油）1") >= 0)
            {
                name = name.Replace("-芯悠白洗发露（清爽控油）1", "");
            }

            if (name.IndexOf("（无硅油，男士专研）") >= 0)
            {
                name = name.Replace("（无硅油，男士专研）", "");
            }
            if (name.IndexOf("-省6元更高49元") >= 0)
            {
                name = name.Replace("-省6元更高49元", "");
            }

            if (name.IndexOf("（活炭净透去屑） ") >= 0)
            {
                name = name.Replace("（活炭净透去屑） ", "");
            }

            return name;
        }

        /// <summary>
        /// Runs httpPost on the loading window's background worker and waits briefly before showing
        /// the window, so fast replies never display a dialog. Exceptions thrown by the worker are
        /// stored and rethrown on the calling thread, where the caller's catch blocks see them. An
        /// empty loadingtext is replaced by a default wait message.
        /// </summary>
        public static string HttpRequestLoading(string url, Dictionary<string, string> dicParam, string loadingtext = "", int timeout = 0)
        {
            string result = null;
            Exception threadEx = null;
            string stProMessage = url;
            // Local copies captured by the worker lambda.
            Dictionary<string, string> dicParamCopy = dicParam;
            int timeOutCopy = timeout;

            if (string.IsNullOrWhiteSpace(loadingtext))
            {
                loadingtext = "请求处理中，请稍候...";
            }
            BusLoadingWait loadwin = new BusLoadingWait(loadingtext);
            loadwin.BWAsyn.DoWork += (s, e) =>
            {
                try
                {
                    result = HttpUtils.httpPost(stProMessage, dicParamCopy, timeOutCopy);
                }
                catch (Exception ex)
                {
                    threadEx = ex;
                }

            };
            loadwin.RunBWAsyn();

            // Spins until either a result arrives or the TimeOutService with 500 reports its
            // millisecond timeout. A null result is indistinguishable from still waiting, so a
            // post that returns null always uses the full wait.
            TimeOutService time = new TimeOutService(500);
            while (!time.isTimeOutByMilliseconds())
            {
                if (result != null)
                    break;
            }
            // An exception raised within the wait is rethrown at once, without showing the dialog.
            if (threadEx != null)
            {
                throw threadEx;
            }
            // Only a request still pending after the wait opens the modal window. A worker
            // exception raised meanwhile is rethrown after the window closes, and a false dialog
            // result returns "", which callers treat as no reply.
            if (result == null)
            {
                var dialogResult = loadwin.ShowDialog();
                if (threadEx != null)
                {
                    throw threadEx;
                }
                if (dialogResult == false)
                {
                    return "";
                }
            }
            // May still be null if the dialog closed with true or null before a result arrived, so
            // callers must handle both null and empty.
            return result;
        }

    }    
}
