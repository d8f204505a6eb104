/*
 * Builds, signs and posts form requests to one payment gateway for QR-code payment, barcode
 * payment, order query, refund, refund query and order closing, and parses the XML replies into a
 * PaymentResult. Each of these six calls fills a string dictionary of parameters and signs it with
 * ParameterToStringBySign, which hashes the key-sorted pairs plus the terminal key with MD5. It
 * then adds sign, re-sorts the map with OrderByDictionary and posts it through HttpUtils.httpPost,
 * or through HttpRequestLoading with a wait window for barcode pay. Terminal number, terminal key
 * and shop id are read lazily from CommBusiness.systemParam.StoreInfo and cached in static fields
 * that every call shares. A reply counts as success only when result_code and return_code are both
 * "0", and any non-blank message gets the terminal number appended before it is returned.
 */
using Models.DBModels;
using Models.PayModels;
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
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IBaseBusiness;
using WHC.Pager.WinControl;
namespace ComBusinessLayer.WebApiBusiness
{
    /// <summary>
    /// BYPay接口类
    /// </summary>
    public class BYPayBusiness
    {
        #region BYPay参数定义

        /// <summary>
        /// Every request in this class posts to this single endpoint; the operation is chosen by
        /// the service_id parameter, not by the path.
        /// </summary>
        public static string BYPayURI = "http://api.leshuazf.com/gateway/uniPayGateway.action"; 
        /// <summary>
        /// Only PayQrcode and PayBarcode send this as notify_url; query, refund, refund-query and
        /// close requests leave it out.
        /// </summary>
        public static string notify_url = "http://api.leshuazf.com/v3.0/uniPayCallback.action"; 

        /// <summary>
        /// Used only by get_shopid, as a fallback lookup when the shop id is not configured.
        /// </summary>
        private static IStoreBusiness StoreBll = new StoreBusiness();
   
        /// <summary>
        /// These values match case labels in PayWayNameByPayWayCode, where "3" maps to
        /// ALL_WECHAT_PAY and "5" to ALI_PAY.
        /// </summary>
        public static string WeiChat = "3";
        public static string Alipay = "5";
       
        //终端号
        private static string _terminalsn = null;
        /// <summary>
        /// Reads the terminal number from StoreInfo on first use and caches it; the cache is
        /// refilled only while it is null or whitespace, so once a non-blank value is cached, later
        /// changes to the setting are not seen.
        /// </summary>
        private static string get_terminalsn()
        {
            if (String.IsNullOrWhiteSpace(_terminalsn))
            {
                _terminalsn = CommBusiness.systemParam.StoreInfo.terminalsn;
            }
            return _terminalsn;
        }

        //终端密钥
        private static string _terminalkey = null;
        /// <summary>
        /// Same lazy caching as get_terminalsn; this key is only appended as key=... when signing,
        /// while the payment requests post terminal_key as an empty string.
        /// </summary>
        private static string get_terminalkey()
        {
            if (String.IsNullOrWhiteSpace(_terminalkey))
            {
                _terminalkey = CommBusiness.systemParam.StoreInfo.terminalkey;
            }
            return _terminalkey;
        }

        //受理机构代码
        private static string get_accept()
        {
            // Not cached, unlike the terminal values, so accept is read from StoreInfo again on
            // each PayQrcode or PayBarcode call.
            return CommBusiness.systemParam.StoreInfo.accept.ToString();
        }

        //请求超时时间，未配置或配置无效时默认30
        private static int GetWechatPayTimeOutBYPay()
        {
            int timeout = 30;
            // int.TryParse writes 0 into timeout when parsing fails, wiping the initial 30, so the
            // check below restores it. Example: "abc" gives 0 and then 30, "-5" gives 30, "45"
            // stays 45.
            int.TryParse(CommBusiness.systemParam.WechatPayTimeOutBYPay, out timeout);
            if (timeout <= 0)
            {
                timeout = 30;
            }
            return timeout;
        }
 
        private static string _shopid = null;
        /// <summary>
        /// Resolves the shop id in order: cached value, StoreInfo.shopid, and, if that is blank,
        /// the store row for the current store id. A missing store leaves the value blank, and
        /// every later call repeats the lookup and the log line.
        /// </summary>
        private static string get_shopid()
        {
            if (String.IsNullOrWhiteSpace(_shopid))
            {
                _shopid = CommBusiness.systemParam.StoreInfo.shopid;
                if (String.IsNullOrWhiteSpace(_shopid))
                {
                    Log4NetService.NotesToFile("传递给乐刷的商户号没有配置");
                    sys_store store = StoreBll.GetStoreById(CommBusiness.GetSID().ToString());
                    if (store != null)
                    {
                        _shopid = store.shopid;
                        // Writing the recovered id back into StoreInfo makes later reads of the
                        // setting see it as well as this cache.
                        CommBusiness.systemParam.StoreInfo.shopid = store.shopid;
                        Log4NetService.NotesToFile("获取到的商户信息:" + JsonConvert.SerializeObject(store));
                    }
                }
            }
            return _shopid;
        }
        //根据key排序
        private static Dictionary<string, string> OrderByDictionary(Dictionary<string, string> a)
        {
            // Returns a new Dictionary built from the pairs in ascending key order; callers
            // reassign their map to it so the posted and logged parameters appear sorted.
            return a.OrderBy(p => p.Key).ToDictionary(p => p.Key, o => o.Value);
        }

        //拼接成请求参数字符串
        private static string parameterToString(Dictionary<string, string> dic)
        {
            // Used only to build log lines: joins pairs as key=value separated by &, without URL
            // encoding. Example: {a:"1", b:"2"} gives "a=1&b=2" once the trailing & is trimmed.
            StringBuilder sb = new StringBuilder();
            foreach (KeyValuePair<string, string> o in dic)
                sb.Append(o.Key + "=" + o.Value + "&");
            return sb.ToString().TrimEnd('&');
        }

        //仅用于生成签名字符创
        private static string ParameterToStringBySign(Dictionary<string, string> a)
        {
            // Sorts a separate sequence, leaving the caller's dictionary untouched so sign can be
            // added to it afterwards.
            IOrderedEnumerable<KeyValuePair<string, string>> objSort = a.OrderBy(objDic => objDic.Key);

            StringBuilder strBasebuilder = new StringBuilder();
            foreach (KeyValuePair<string, string> objDic in objSort)
            {
                // Every pair is included, even ones with empty values such as terminal_key, and
                // each ends with &, so the string ends in & before key= is added.
                strBasebuilder.Append(objDic.Key + "=" + objDic.Value + "&");
            }
            string signTemp = strBasebuilder.ToString();
            String terminalkey = get_terminalkey();
            // Example: {b:"2", a:"1"} with terminal key K hashes "a=1&b=2&key=K" and uppercases
            // the result. Because callers add sign only after this returns, sign never covers
            // itself, and any parameter added later is not signed.
            return EncryptionUtils.Md5(signTemp + "key=" + terminalkey).ToUpper();
        }

        //转换支付方式
        private static string PayWayNameByPayWayCode(string paywaycode)
        {
            // Maps one- to three-character codes to display constants; any other code, including
            // four-digit pay_way values such as "1005", is returned unchanged, and a null code
            // falls to default and returns null.
            switch (paywaycode)
            {
                case "1":
                case "2":
                case "3":
                case "4":
                case "00":
                case "000":
                    return Constants.ALL_WECHAT_PAY;
                case "5":
                case "6":
                case "7":
                    return Constants.ALI_PAY;
                case "8":
                    return Constants.CLOUD_FLASH_PAY;
                case "9":
                    return Constants.BANK_PAY;
                default:
                    return paywaycode;
            }
        }

        #endregion

        /// <summary>
        /// BYPay二维码主扫正扫 
        /// pay_way  2：微信扫码 
        /// </summary>
        /// <returns></returns>
        public static PaymentResult PayQrcode(string billno,string amount,string payway)
        {
            //操作结果
            PaymentResult result = new PaymentResult();
            // Starts as a failure with an empty message, so any path that never reaches the
            // success branch reports failure.
            result.Success=false;
            result.Message="";

            try
            {
                string terminalsn = get_terminalsn();
                string random = CommBusiness.GetRandomString(32);

                // Dashes become 'Z' and the time of day is appended after '|', so each submission
                // of one bill gets a different third_order_id. Example: "A-1" at 10:15:30.1234567
                // becomes "AZ1|10:15:30.1234567".
                billno = billno.Replace('-', 'Z');
                billno = billno + "|" + DateTime.Now.TimeOfDay;
                Dictionary<string, string> aParamMap = new Dictionary<string, string>();
                // service_id selects the gateway operation; each of the six request methods here
                // sends its own fixed value.
                aParamMap.Add("service_id", "00000012");//利用service名区分微信or支付宝，或者从接口的字段取

                aParamMap.Add("pay_way", payway);//pay_way填1005，微信支付；2005，支付宝支付。3002 银联二维码统一传这个。
                aParamMap.Add("terminal_sn", terminalsn);//终端的序列号，机具厂商分配	8位
                aParamMap.Add("terminal_key", "");//空字段，建议还是保留filed，因为走的是http通道。
                aParamMap.Add("third_order_id", billno);//终端系统的唯一订单号，用于对帐和发起查询或退款时使用。订单号应是唯一的。
                aParamMap.Add("total_amount", amount);//订单总金额 分  1元等于100.
                aParamMap.Add("notify_url", notify_url);//通知地址，支付状态变更时通知该地址(POST方式)
                String deviceIp = CommBusiness.GetExternalIPAddress(true);

                // device_ip is omitted entirely when the lookup returns the "未知" marker, instead
                // of being sent with that text.
                if (!deviceIp.Equals("未知"))
                {
                    aParamMap.Add("device_ip", deviceIp);//终端设备ip，如果取不到值的话，不能传故传“未知”
                }
                //商品标题、商品简短描述
                aParamMap.Add("subject", "AiFood");//商品标题
                aParamMap.Add("body","AiFood");//商品简短描述

                aParamMap.Add("random_str", random);
                aParamMap.Add("version", "1.0");

                String strAccept = get_accept();
                aParamMap.Add("accept", strAccept);
                aParamMap.Add("shopid",  get_shopid());//特约商户号
                aParamMap.Add("machno", CommBusiness.GetMachNo());//机器编码

                // The signature is computed after every other parameter is in the map and before
                // sign itself is added; a parameter added after this line would be posted
                // unsigned.
                String sign = ParameterToStringBySign(aParamMap);
                aParamMap.Add("sign", sign);
                //请求参数排序
                aParamMap = OrderByDictionary(aParamMap);
                // This method logs the full signed map, whereas PayBarcode, PayQuery, Refund and
                // RefundQuery log a copy taken before signing.
                Log4NetService.NotesToFile("请求乐刷URL:" + BYPayBusiness.BYPayURI + parameterToString(aParamMap));

                // Posts directly with a fixed 30-second timeout, not GetWechatPayTimeOutBYPay, and
                // without a wait window.
                string strPaymentResultXml = HttpUtils.httpPost(BYPayURI, aParamMap, 30);
                Log4NetService.NotesToFile("请求乐刷Result:" + strPaymentResultXml);

                if (!string.IsNullOrWhiteSpace(strPaymentResultXml))
                {
                    XmlDocument xmlDoc = new XmlDocument();
                    xmlDoc.LoadXml(strPaymentResultXml);
                    // The "//" queries below search the whole document, while unprefixed names
                    // such as third_order_id are looked up only among the children of this first
                    // node.
                    XmlNode xml = xmlDoc.FirstChild;
                    // If result_code is not "0", the message comes from result_msg; if it is "0"
                    // but return_code is not, the message comes from bank_return_msg; both must be
                    // "0" for success.
                    if (xml.SelectSingleNode("//result_code").InnerText.Equals("0"))
                    {
                        if (xml.SelectSingleNode("//return_code").InnerText.Equals("0"))
                        {
                            result.Success = true;//操作成功
                            // A missing reply element makes SelectSingleNode return null, so
                            // reading InnerText throws and the catch below returns a failure with
                            // the exception message.
                            result.OrderNo = xml.SelectSingleNode("//leshua_order_id").InnerText;
                            result.QrCode = xml.SelectSingleNode("//code_url").InnerText;
                            result.PaymentNo = xml.SelectSingleNode("third_order_id").InnerText;
                            // Mapped from the requested code, so a four-digit value like "1005"
                            // reaches PayWay unchanged.
                            result.PayWay = PayWayNameByPayWayCode(payway);
                        }
                        else
                        {
                            result.Message = xml.SelectSingleNode("//bank_return_msg").InnerText;
                        }
                    }
                    else
                    {
                        result.Message = xml.SelectSingleNode("//result_msg").InnerText;
                    }
                }
            }
            catch (Exception ex)
            {
                // Malformed XML, a missing element or a failed post all end here with Success
                // still false.
                result.Message = ex.Message;
                Log4NetService.NotesToFile(ex.ToString());
            }
            // Runs on every path, so a message is suffixed whether the call succeeded or failed,
            // and an empty message stays empty.
            result.Message = WarningMsgByLogErrorByNumberAfterOperate(result.Message);
            return result;
        }



        /// <summary>
        /// BYPay刷卡支付 
        /// pay_way  2：微信扫码   
        /// </summary>
        /// <returns></returns>
        public static PaymentResult PayBarcode(string billno, string amount, string auth_code ,string payway,ObservableCollection<Models.DtoModels.t_sale_detail_tmpDto> detailList)
        {
            //操作结果
            PaymentResult result = new PaymentResult();
            result.Success = false;
            result.Message = "";
            try
            {
                string terminalsn = get_terminalsn();
                string random = CommBusiness.GetRandomString(32);

                billno=billno.Replace('-', 'Z');
                billno = billno + "|" + DateTime.Now.TimeOfDay;

                // Stored before sending, so GetClientSNNew returns this id even if the request
                // then fails; it is one static slot that every call overwrites.
                ClientSNNew = billno;

                Dictionary<string, string> aParamMap = new Dictionary<string, string>();
                aParamMap.Add("service_id", "00000011");

                aParamMap.Add("pay_way", payway);//pay_way填1005，微信支付；2005，支付宝支付。3002 银联二维码统一传这个。
                aParamMap.Add("terminal_sn", terminalsn);//终端的序列号，机具厂商分配	8位
                aParamMap.Add("terminal_key", "");//空字段
                aParamMap.Add("third_order_id", billno);//终端系统的唯一订单号，用于对帐和发起查询或退款时使用。订单号应是唯一的。
                aParamMap.Add("total_amount", amount);//订单总金额 分  1元等于100.
                aParamMap.Add("notify_url", notify_url);//通知地址，支付状态变更时通知该地址(POST方式)

                String deviceIp = CommBusiness.GetExternalIPAddress(true);
                if (!deviceIp.Equals("未知"))
                {
                    aParamMap.Add("device_ip", deviceIp);//终端设备ip，如果取不到值的话，不能传故传“未知”
                }

                aParamMap.Add("subject", "AiFood");//商品标题
                aParamMap.Add("body", "AiFood");//商品简短描述
                aParamMap.Add("auth_code", auth_code);//授权码 
                aParamMap.Add("random_str", random);
                aParamMap.Add("version", "1.0");
                String strAccept = get_accept();
                aParamMap.Add("accept", strAccept);
                aParamMap.Add("shopid", get_shopid());//特约商户号
                aParamMap.Add("machno", CommBusiness.GetMachNo());//机器编码

                // Goods details are attached only for the matching four-digit pay_way, its upload
                // flag set to "1" and a non-null list; an empty result from the builder, meaning
                // no item had a product code, leaves goods_detail out.
                if ((payway == "1005") && (CommBusiness.systemParam.uploadWXGoodsFlag == "1") && (detailList!=null))
                {
                    String goodsDetail=GetWXGoodsDetail(detailList);
                    if (!string.IsNullOrWhiteSpace(goodsDetail))
                    {
                        aParamMap.Add("goods_detail", goodsDetail);//微信必输字段，商品列表
                    }
                }
                if ((payway == "2005") && (CommBusiness.systemParam.uploadZFBGoodsFlag == "1") && (detailList != null))
                {
                    String goodsDetail = GetZFBGoodsDetail(detailList);
                    if (!string.IsNullOrWhiteSpace(goodsDetail))
                    {
                        aParamMap.Add("goods_detail", goodsDetail);//支付宝商品列表
                    }
                }
                if ((payway == "3002") && (CommBusiness.systemParam.uploadYLGoodsFlag == "1") && (detailList != null))
                {
                    String goodsDetail = GetYLGoodsDetail(detailList);
                    if (!string.IsNullOrWhiteSpace(goodsDetail))
                    {
                        aParamMap.Add("goods_detail", goodsDetail);//银联必输字段，商品列表
                    }
                }
                // Copy taken before sign is added, so the logged request shows every parameter
                // except the signature.
                Dictionary<string, string> logRequestMap = new Dictionary<string, string>(aParamMap);
                String sign = ParameterToStringBySign(aParamMap);

                aParamMap.Add("sign", sign);
                aParamMap = OrderByDictionary(aParamMap);

                Log4NetService.NotesToFile("请求乐刷URL:" + BYPayBusiness.BYPayURI + parameterToString(logRequestMap));
                
                // Posts on the wait window's background worker with the configured timeout; an
                // empty string comes back if the window closes with no reply, and the else branch
                // below then treats it as a web exception.
                string strPaymentResultXml = HttpRequestLoading(BYPayURI, aParamMap, ConstantMessages.AliPayingWarning, GetWechatPayTimeOutBYPay());
                Log4NetService.NotesToFile("请求乐刷Result:" + strPaymentResultXml);

                if (!string.IsNullOrWhiteSpace(strPaymentResultXml))
                {
                    XmlDocument xmlDoc = new XmlDocument();
                    xmlDoc.LoadXml(strPaymentResultXml);
                    XmlNode xml = xmlDoc.FirstChild;

                    if (xml.SelectSingleNode("//result_code").InnerText.Equals("0"))
                    {
                        if (xml.SelectSingleNode("//return_code").InnerText.Equals("0"))
                        {
                            result.Success = true;//操作成功
                            result.OrderNo = xml.SelectSingleNode("//leshua_order_id").InnerText;
                            result.PaymentNo = xml.SelectSingleNode("third_order_id").InnerText;
                            result.PayWay = PayWayNameByPayWayCode(payway);
                            // The mapping returns unknown codes unchanged, so PayWay is blank here
                            // only when payway itself was blank; the pay_way in the reply is then
                            // used instead.
                            if ((string.IsNullOrWhiteSpace(result.PayWay)) && (xml.SelectSingleNode("pay_way") != null))
                            {
                                result.PayWay = PayWayNameByPayWayCode(xml.SelectSingleNode("pay_way").InnerText);
                            }
                            if ((xml.SelectSingleNode("//order_status")!=null)
                                && (!string.IsNullOrWhiteSpace(xml.SelectSingleNode("//order_status").InnerText)))
                            {
                                // Parsed only when present and non-blank; non-numeric text makes
                                // Convert.ToInt32 throw, which the general catch reports with
                                // IsException set.
                                result.LeShuaOrderStatus = Convert.ToInt32(xml.SelectSingleNode("//order_status").InnerText);
                            }
                            result.ClientSN = result.PaymentNo;
                            // On success the gateway's result_msg, if any, becomes the message and
                            // later receives the terminal-number suffix.
                            if (xml.SelectSingleNode("//result_msg") != null
                            && !string.IsNullOrWhiteSpace(xml.SelectSingleNode("//result_msg").InnerText))
                            {
                                result.Message= xml.SelectSingleNode("//result_msg").InnerText;
                            }
                        }
                        else
                        {
                            // Even when the operation fails, the order id from the reply is kept
                            // in PaymentNo and ClientSN for a later PayQuery.
                            result.Message = xml.SelectSingleNode("//bank_return_msg").InnerText;
                            result.PaymentNo = xml.SelectSingleNode("third_order_id").InnerText;
                            result.ClientSN = result.PaymentNo;
                        }
                    }
                    else
                    {
                        result.Message = xml.SelectSingleNode("//result_msg").InnerText;
                    }
                }
                else
                {
                    // An empty reply, including the empty string from a closed wait window, is
                    // marked as a web exception so the block below reports it as pending rather
                    // than failed.
                    result.IsWebException = true;
                    result.Message = ConstantMessages.WebExceptionMessage;
                }
            }
            catch (WebException ex)
            {
                // A WebException whose message contains KeywordServerConnectFail is also flagged
                // as a connection failure, which keeps it out of the pending-as-success rule
                // below.
                result.IsWebException = true;
                result.Message =  ex.Message ;
                if (result.Message.Contains(ConstantMessages.KeywordServerConnectFail))
                {
                    result.IsConnectServerFail = true;
                }
                Log4NetService.NotesToFile("ResultStatus:" + ex.Status.ToString() + ",Message:" + ex.ToString());
            }
            catch (Exception ex)
            {
                // Other exceptions set IsException but not IsWebException, so they stay plain
                // failures.
                result.IsException = true;
                result.Message = ex.Message;
                Log4NetService.NotesToFile( ex.ToString());
            }

            // ClientSNCheck holds the id actually sent, whatever the outcome, because billno was
            // rewritten before the try block could fail.
            result.ClientSNCheck = billno;
            result.Message = WarningMsgByLogErrorByNumberAfterOperate(result.Message);

            //如果是WEB超时当做成功，后续再查询
            if ((result.IsWebException) && (!result.IsConnectServerFail))
            {
                // Example: a timeout WebException gives IsWebException true and
                // IsConnectServerFail false, so the result becomes Success with LeShuaOrderStatus
                // 0 and PaymentNo and ClientSN set to the sent id; the suffixed message is kept.
                result.Success = true;
                result.LeShuaOrderStatus = 0;
                result.PaymentNo = billno;
                result.ClientSN = billno;
            }
            return result;
        }

        /// <summary>
        /// BYPay被扫/静态码/收银台支付订单查询
        /// </summary>
        /// <returns></returns>
        public static PaymentResult PayQuery(string third_order_id)
        {
            //操作结果
            PaymentResult result = new PaymentResult();
            result.Success=false; 
            result.Message="";

            try
            {
                string terminalsn = get_terminalsn();
                string random = CommBusiness.GetRandomString(32);
                
                // The query carries only terminal, order id, random string and shop id, without
                // version, accept or notify_url; sign is added after signing.
                Dictionary<string, string> aParamMap = new Dictionary<string, string>()
                {
                    { "service_id", "00000021" },//利用service名区分微信or支付宝，或者从接口的字段取
                    { "terminal_sn", terminalsn },//终端的序列号，机具厂商分配	8位
                      { "third_order_id", third_order_id },//终端系统的唯一订单号，用于对帐和发起查询或退款时使用。订单号应是唯一的。
                    { "random_str", random },
                    {"shopid",get_shopid() }
                }; 

                var logRequestMap = new Dictionary<string, string>(aParamMap);

                var sign = ParameterToStringBySign(aParamMap);
                aParamMap.Add("sign", sign);
                aParamMap = OrderByDictionary(aParamMap);

                Log4NetService.NotesToFile("请求乐刷URL:" + BYPayBusiness.BYPayURI + parameterToString(logRequestMap));

                // Posts directly with the configured timeout and no wait window.
                string strPaymentResultXml = HttpUtils.httpPost(BYPayURI, aParamMap, GetWechatPayTimeOutBYPay());
                Log4NetService.NotesToFile("请求乐刷Result:" + strPaymentResultXml);

                if (!string.IsNullOrWhiteSpace(strPaymentResultXml))
                {
                    XmlDocument xmlDoc = new XmlDocument();
                    xmlDoc.LoadXml(strPaymentResultXml);
                    XmlNode xml = xmlDoc.FirstChild;
                    if (xml.SelectSingleNode("//result_code").InnerText.Equals("0"))
                    {
                        if (xml.SelectSingleNode("//return_code").InnerText.Equals("0"))
                        {
                            result.Success = true;//操作成功
                            // order_status is required on success: a missing element or
                            // non-numeric text throws, and the catch then replaces the message
                            // with the exception text.
                            result.LeShuaOrderStatus = Convert.ToInt32(xml.SelectSingleNode("//order_status").InnerText);
                            result.OrderNo = xml.SelectSingleNode("//leshua_order_id").InnerText;
                            result.PaymentNo = xml.SelectSingleNode("third_order_id").InnerText;
                            result.Amount = xml.SelectSingleNode("total_amount").InnerText;
                            result.PayWay = PayWayNameByPayWayCode(xml.SelectSingleNode("pay_way").InnerText);
                            result.ClientSN = result.PaymentNo;

                            // bank_return_msg is optional on success, and when present it becomes
                            // the message.
                            if (xml.SelectSingleNode("//bank_return_msg") != null)
                            {
                                result.Message = xml.SelectSingleNode("//bank_return_msg").InnerText;
                            }
                        }
                        else
                        {
                            // When return_code is not "0", the raw order_status, if present, is
                            // copied to ErrorCode and LeShuaOrderStatus is forced to 8; the same 8
                            // is set below when result_code is not "0".
                            if (xml.SelectSingleNode("//order_status") != null)
                            {
                                result.ErrorCode = xml.SelectSingleNode("//order_status").InnerText;
                                result.LeShuaOrderStatus = 8;
                            }

                            result.Message = xml.SelectSingleNode("//bank_return_msg").InnerText;                           
                        }
                    }
                    else
                    {
                        result.LeShuaOrderStatus = 8;
                        result.Message = xml.SelectSingleNode("//result_msg").InnerText;
                    }
                }
                else
                {
                    // Unlike PayBarcode, an empty reply here only sets the web-exception message
                    // and leaves IsWebException false, so the result is a plain failure.
                    result.Message = ConstantMessages.WebExceptionMessage;
                }
            }
            catch (Exception ex)
            {
                result.Message = ex.Message;
                Log4NetService.NotesToFile(ex.ToString());
            }

            result.Message = WarningMsgByLogErrorByNumberAfterOperate(result.Message);
            return result;
        }



        /// <summary>
        /// BYPay退款
        /// </summary>
        /// <returns></returns>
        public static PaymentResult Refund(string third_order_id,string leshua_order_id, string refund_amount 
            ,string original_total_amount)
        {
            //操作结果
            PaymentResult result = new PaymentResult();
            result.Success = false;
            result.Message = "";

            try
            {
                string terminalsn = get_terminalsn();
                string random = CommBusiness.GetRandomString(32);
                // Built from machine number, timestamp and random text before the request, and
                // copied into MerchantRefundId below so RefundQuery can send it back.
                string merchant_refund_id = GetMerchantRefundId();

                Dictionary<string, string> aParamMap = new Dictionary<string, string>()
                {
                    { "service_id", "00000023" },//利用service名区分微信or支付宝，或者从接口的字段取
                    { "terminal_sn", terminalsn },//终端的序列号，机具厂商分配	8位
                      { "third_order_id", third_order_id },//终端系统的唯一订单号，用于对帐和发起查询或退款时使用。订单号应是唯一的。
                    { "leshua_order_id", leshua_order_id },//乐刷订单号
                    { "refund_amount", refund_amount },//退款金额 分  1元等于100.
                    { "merchant_refund_id", merchant_refund_id },//商户退款单号
                    { "original_total_amount", original_total_amount },//原订单总金额
                    { "random_str", random },
                    { "shopid",get_shopid() }
                };

                var logRequestMap = new Dictionary<string, string>(aParamMap);

                var sign = ParameterToStringBySign(aParamMap);
                aParamMap.Add("sign", sign);

                // Filled in before sending so these ids and the refund id reach the caller even if
                // the post throws or the reply fails.
                result.OrderNo = leshua_order_id;
                result.PaymentNo = third_order_id;
                result.MerchantRefundId = merchant_refund_id;
                aParamMap = OrderByDictionary(aParamMap);

                Log4NetService.NotesToFile("请求乐刷URL:" + BYPayBusiness.BYPayURI + parameterToString(logRequestMap));

                string strPaymentResultXml = HttpUtils.httpPost(BYPayURI, aParamMap, GetWechatPayTimeOutBYPay());
                Log4NetService.NotesToFile("请求乐刷Result:" + strPaymentResultXml);

                if (!string.IsNullOrWhiteSpace(strPaymentResultXml))
                {
                    XmlDocument xmlDoc = new XmlDocument();
                    xmlDoc.LoadXml(strPaymentResultXml);
                    XmlNode xml = xmlDoc.FirstChild;
                    if (xml.SelectSingleNode("//result_code").InnerText.Equals("0"))
                    {
                        if (xml.SelectSingleNode("//return_code").InnerText.Equals("0"))
                        {
                            result.Success = true;//操作成功
                            // RefundOrderNo takes the reply's third_order_id child; RefundQuery
                            // sends it back as refund_order_id when it is non-blank.
                            result.RefundOrderNo = xml.SelectSingleNode("third_order_id").InnerText;
                            result.OrderNo = leshua_order_id;
                            result.PaymentNo = third_order_id;
                        }
                        else
                        {
                            result.Message = xml.SelectSingleNode("//bank_return_msg").InnerText;                          
                        }
                    }
                    else
                    {
                        result.Message = xml.SelectSingleNode("//result_msg").InnerText;
                    }
                }
                else
                {
                    result.Message = ConstantMessages.WebExceptionMessage;
                }
            }
            catch (Exception ex)
            {
                result.Message = ex.Message;
                Log4NetService.NotesToFile(ex.ToString());
            }

            result.Message = WarningMsgByLogErrorByNumberAfterOperate(result.Message);
            return result;
        }

        /// <summary>
        /// Queries a refund started by Refund: queryResult must be non-null and supply
        /// MerchantRefundId, and its RefundOrderNo is sent as refund_order_id only when non-blank.
        /// A null queryResult throws inside the try and comes back as a failed result carrying the
        /// exception message.
        /// </summary>
        public static PaymentResult RefundQuery(string third_order_id, string leshua_order_id,PaymentResult queryResult)
        {
            //操作结果
            PaymentResult result = new PaymentResult();
            result.Success = false;
            result.Message = "";

            try
            {
                string terminalsn = get_terminalsn();
                string random = CommBusiness.GetRandomString(32);
                Dictionary<string, string> aParamMap = new Dictionary<string, string>()
                {
                    { "service_id", "00000024" },//利用service名区分微信or支付宝，或者从接口的字段取
                    { "terminal_sn", terminalsn },//终端的序列号，机具厂商分配	8位
                    { "third_order_id", third_order_id },//终端系统的唯一订单号，用于对帐和发起查询或退款时使用。订单号应是唯一的。
                    { "leshua_order_id", leshua_order_id },//乐刷订单号
                    { "merchant_refund_id", queryResult.MerchantRefundId },//商户退款单号
                    { "random_str", random },
                    { "shopid",get_shopid() }
                };

                if (!string.IsNullOrWhiteSpace(queryResult.RefundOrderNo))
                {
                    aParamMap.Add("refund_order_id", queryResult.RefundOrderNo);
                }

                var logRequestMap = new Dictionary<string, string>(aParamMap);

                var sign = ParameterToStringBySign(aParamMap);
                aParamMap.Add("sign", sign);
                aParamMap = OrderByDictionary(aParamMap);

                Log4NetService.NotesToFile("请求乐刷URL:" + BYPayBusiness.BYPayURI + parameterToString(logRequestMap));

                string strPaymentResultXml = HttpUtils.httpPost(BYPayURI, aParamMap, GetWechatPayTimeOutBYPay());
                Log4NetService.NotesToFile("请求乐刷Result:" + strPaymentResultXml);

                if (!string.IsNullOrWhiteSpace(strPaymentResultXml))
                {
                    XmlDocument xmlDoc = new XmlDocument();
                    xmlDoc.LoadXml(strPaymentResultXml);
                    XmlNode xml = xmlDoc.FirstChild;
                    if (xml.SelectSingleNode("//result_code").InnerText.Equals("0"))
                    {
                        if (xml.SelectSingleNode("//return_code").InnerText.Equals("0"))
                        {
                            result.Success = true;//操作成功
                            // order_status is parsed outside the inner try, so a missing or
                            // non-numeric value goes to the outer catch.
                            result.LeShuaOrderStatus = Convert.ToInt32(xml.SelectSingleNode("//order_status").InnerText);
                            // Failures in this inner block are only logged: Success stays true,
                            // and OrderNo, PaymentNo or Amount may stay empty.
                            try
                            {
                                if (xml.SelectSingleNode("//refund_order_id") != null)
                                {
                                    result.RefundOrderNo = xml.SelectSingleNode("//refund_order_id").InnerText;
                                }
                                result.OrderNo = xml.SelectSingleNode("//leshua_order_id").InnerText; ;
                                result.PaymentNo = xml.SelectSingleNode("third_order_id").InnerText;
                                if (xml.SelectSingleNode("total_amount") != null)
                                {
                                    result.Amount = xml.SelectSingleNode("total_amount").InnerText;
                                }
                            }
                            catch (Exception ex)
                            {
                                Log4NetService.NotesToFile(ex.ToString());
                            }
                   
                        }
                        else
                        {
                            result.Message = xml.SelectSingleNode("//bank_return_msg").InnerText;                     
                        }
                    }
                    else
                    {
                        result.Message = xml.SelectSingleNode("//result_msg").InnerText;
                    }
                }
                else
                {
                    result.Message = ConstantMessages.WebExceptionMessage;
                }
            }
            catch (Exception ex)
            {
                result.Message = ex.Message;
                Log4NetService.NotesToFile(ex.ToString());
            }

            result.Message = WarningMsgByLogErrorByNumberAfterOperate(result.Message);
            return result;
        }

        /// <summary>
        /// BYPay微扫等扫码支付关闭订单接口
        /// </summary>
        /// <returns></returns>
        public static PaymentResult CloseOrder(string third_order_id)
        {
            //操作结果
            PaymentResult result = new PaymentResult();
            result.Success = false;
            result.Message = "";
            try
            {
                string terminalsn = get_terminalsn();
                string random = CommBusiness.GetRandomString(32);

                Dictionary<string, string> aParamMap = new Dictionary<string, string>()
                {
                    { "service_id", "00000025" },//利用service名区分 不同支付方式使用相应
                    { "terminal_sn", terminalsn },//终端的序列号，机具厂商分配	8位
                    { "third_order_id", third_order_id },//终端系统的订单号
                    { "random_str", random },
                    { "shopid",get_shopid() }
                };

                // Signed over the five parameters above; sign is added afterwards.
                var sign = ParameterToStringBySign(aParamMap);
                aParamMap.Add("sign", sign);
                aParamMap = OrderByDictionary(aParamMap);
                // Logs the signed map, including sign.
                Log4NetService.NotesToFile("请求乐刷URL:" + BYPayBusiness.BYPayURI + parameterToString(aParamMap));

                string strPaymentResultXml = HttpUtils.httpPost(BYPayURI, aParamMap, GetWechatPayTimeOutBYPay());
                Log4NetService.NotesToFile("请求乐刷Result:" + strPaymentResultXml);

                if (!string.IsNullOrWhiteSpace(strPaymentResultXml))
                {
                    XmlDocument xmlDoc = new XmlDocument();
                    xmlDoc.LoadXml(strPaymentResultXml);
                    XmlNode xml = xmlDoc.FirstChild;
                    if (xml.SelectSingleNode("//result_code").InnerText.Equals("0"))
                    {
                        if (xml.SelectSingleNode("//return_code").InnerText.Equals("0"))
                        {
                            result.Success = true;//操作成功
                            result.LeShuaOrderStatus = Convert.ToInt32(xml.SelectSingleNode("//order_status").InnerText);
                            result.OrderNo = xml.SelectSingleNode("//leshua_order_id").InnerText;
                            result.PaymentNo = xml.SelectSingleNode("third_order_id").InnerText;
                            // total_amount is required on success, while pay_way below is optional
                            // and mapped only when present.
                            result.Amount = xml.SelectSingleNode("total_amount").InnerText;

                            if (xml.SelectSingleNode("pay_way") != null)
                            {
                                result.PayWay = PayWayNameByPayWayCode(xml.SelectSingleNode("pay_way").InnerText);
                            }

                            result.ClientSN = result.PaymentNo;
                        }
                        else
                        {
                            // When return_code is not "0", the raw order_status goes to ErrorCode
                            // and bank_return_msg to Message.
                            result.ErrorCode = xml.SelectSingleNode("//order_status").InnerText;
                            result.Message = xml.SelectSingleNode("//bank_return_msg").InnerText;

                            //出错时无原订单号
                            if (xml.SelectSingleNode("third_order_id") != null)
                            {
                                result.PaymentNo =xml.SelectSingleNode("third_order_id").InnerText;
                                result.ClientSN = result.PaymentNo;
                            }
                        }
                    }
                    else
                    {
                        result.Message = xml.SelectSingleNode("//result_msg").InnerText;
                    }
                }
                else
                {
                    result.Message = ConstantMessages.WebExceptionMessage;
                }
            }
            catch (WebException ex)
            {
                // A WebException sets IsWebException, but unlike PayBarcode this method never
                // turns it into a pending success.
                result.Message = ex.Message;
                result.IsWebException = true;
                Log4NetService.NotesToFile(ex.ToString());
            }
            catch (Exception ex)
            {
                result.Message = ex.Message;
                Log4NetService.NotesToFile(ex.ToString());
            }
            result.Message = WarningMsgByLogErrorByNumberAfterOperate(result.Message);
            return result;
        }

        //提示文字后面加上终端号
        private static string WarningMsgByLogErrorByNumberAfterOperate(string strWarningMsg)
        {
            // Appends the terminal number read directly from StoreInfo, not the cached
            // _terminalsn. Example: "timeout" becomes "timeout|请上报终端号" followed by the terminal
            // number and "到平台核实"; null or blank messages come back unchanged.
            if (!string.IsNullOrWhiteSpace(strWarningMsg))
            {
                return strWarningMsg + "|请上报终端号" + CommBusiness.systemParam.StoreInfo.terminalsn + "到平台核实";
            }
            return strWarningMsg;
        }

        //当前全局客户端流水号
        private static string ClientSNNew = null;

        //获取新订单编号
        public static string GetClientSNNew()
        {
            // Returns the id sent by the most recent PayBarcode call in this process, or null if
            // none has run; concurrent calls overwrite one another.
            return ClientSNNew;
        }

        //生成退款号
        public static string GetMerchantRefundId()
        {
            // Concatenates the machine number, a 14-digit local timestamp and 12 random
            // characters, so two refunds in the same second differ only in the random part; a
            // refund at 14:05:09 contributes a timestamp ending in 140509.
            return CommBusiness.GetMachNo() + DateTime.Now.ToString("yyyyMMddHHmmss") + CommBusiness.GetRandomString(12);
        }

        //获取微信收银台商品转换成请求参数的列表 1005微信收银台模式
        public static string GetWXGoodsDetail(ObservableCollection<Models.DtoModels.t_sale_detail_tmpDto> list)
        {
            // Builds a top-level JSON array of objects with code, goods_name, qty and price,
            // skipping items without a product code. price is rrprice rounded to 2 places with
            // Math.Round's default rounding, then times 100, so 3.5 becomes 350.
            List<Dictionary<object, object>> goodsDetailList = new List<Dictionary<object, object>>();
            foreach (Models.DtoModels.t_sale_detail_tmpDto item in list)
            {
                if (!string.IsNullOrWhiteSpace(item.productcode))
                {
                    Dictionary<object, object> goodsDetailItem = new Dictionary<object, object>();
                    goodsDetailItem.Add("code", item.productcode);//商品的编码。
                    goodsDetailItem.Add("goods_name", ReplaceProductName(item.productname));//商品的名称。
                    goodsDetailItem.Add("qty", item.qty);//商品数量。
                    goodsDetailItem.Add("price", (Math.Round(item.rrprice, 2)) * 100);//商品单价，单位为分。
                    goodsDetailList.Add(goodsDetailItem);
                }
            }
            if (goodsDetailList.Count > 0)
            {
                return JsonConvert.SerializeObject(goodsDetailList);
            }
            return "";//如果没有任何商品，不传该参数
        }

        //获取支付宝服务窗商品转换成请求参数的列表 2005
        public static string GetZFBGoodsDetail(ObservableCollection<Models.DtoModels.t_sale_detail_tmpDto> list)
        {
            List<Dictionary<object, object>> goodsDetailList = new List<Dictionary<object, object>>();
            foreach (Models.DtoModels.t_sale_detail_tmpDto item in list)
            {
                if (!string.IsNullOrWhiteSpace(item.productcode))
                {
                    Dictionary<object, object> goodsDetailItem = new Dictionary<object, object>();
                    goodsDetailItem.Add("code", item.productcode);//商品的编码。
                    goodsDetailItem.Add("goods_name", ReplaceProductName( item.productname));//商品的名称。
                    goodsDetailItem.Add("qty", item.qty);//商品数量。
                    // Here price stays in currency units, as the rounded value's string form,
                    // unlike the WX and YL lists that multiply by 100.
                    goodsDetailItem.Add("price", Math.Round(item.rrprice, 2).ToString());//商品单价
                    goodsDetailList.Add(goodsDetailItem);
                }
            }
            if (goodsDetailList.Count > 0)
            {
                // Wrapped as {"goods_detail": [...]}, so the posted goods_detail value itself
                // contains a goods_detail key.
                return JsonConvert.SerializeObject(new Dictionary<object, object>
                                {
                                    {"goods_detail" ,goodsDetailList}
                                });
            }
            return "";//如果没有任何商品，不传该参数
        }

        //去掉产品名称里的特定词汇
        public static string ReplaceProductName(string productName)
        {
            // Removes every occurrence of each listed word; null or whitespace names are returned
            // unchanged, and a name made only of these words becomes empty. Example: "优惠啤酒套餐"
            // becomes "套餐".
            String retVal = productName;
            if (string.IsNullOrWhiteSpace(retVal))
            {
                return retVal;
            }

            if (retVal.IndexOf("红酒") >= 0)
            {
                retVal = retVal.Replace("红酒", "");
            }

            if (retVal.IndexOf("啤酒") >= 0)
            {
                retVal = retVal.Replace("啤酒", "");
            }

            if (retVal.IndexOf("矿泉") >= 0)
            {
                retVal = retVal.Replace("矿泉", "");
            }

            if (retVal.IndexOf("免费") >= 0)
            {
                retVal = retVal.Replace("免费", "");
            }

            if (retVal.IndexOf("优惠") >= 0)
            {
                retVal = retVal.Replace("优惠", "");
            }
     
            if(retVal.IndexOf("返")>=0)
            {
                // This single character is removed wherever it appears, including inside longer
                // words.
                retVal = retVal.Replace("返", "");
            }

            if (retVal.IndexOf("折扣") >= 0)
            {
                retVal = retVal.Replace("折扣", "");
            }

            return retVal;
        }

        //获取银联二维码商品转换成请求参数的列表 3002 银联
        public static string GetYLGoodsDetail(ObservableCollection<Models.DtoModels.t_sale_detail_tmpDto> list)
        {
            // Same product-code filter and ×100 price conversion as GetWXGoodsDetail, but uses
            // keys product_id, product_name, product_cnt and product_price and wraps the array as
            // {"product_list": [...]}.
            List<Dictionary<object, object>> goodsDetailList = new List<Dictionary<object, object>>();
            foreach (Models.DtoModels.t_sale_detail_tmpDto item in list)
            {
                if (!string.IsNullOrWhiteSpace(item.productcode))
                {
                    Dictionary<object, object> goodsDetailItem = new Dictionary<object, object>();
                    goodsDetailItem.Add("product_id", item.productcode);//商品的编码。
                    goodsDetailItem.Add("product_name", ReplaceProductName(item.productname));//商品的名称。
                    goodsDetailItem.Add("product_cnt", item.qty);//商品数量。
                    goodsDetailItem.Add("product_price", (Math.Round(item.rrprice, 2)) * 100);//商品单价，单位为分。
                    goodsDetailList.Add(goodsDetailItem);
                }
            }
            if (goodsDetailList.Count > 0)
            {
                return JsonConvert.SerializeObject(new Dictionary<object, object>
                                {
                                    {"product_list" ,goodsDetailList}
                                });
            }
            return "";//如果没有任何商品，不传该参数
        }

        /// <summary>
        /// Runs httpPost on the wait window's background worker, then polls for a result until
        /// TimeOutService(500) reports a timeout. A fast reply returns without showing the window,
        /// and a fast exception is rethrown on the calling thread. Otherwise ShowDialog blocks
        /// until the window closes; a false dialog result with no captured exception yields "", and
        /// an exception captured meanwhile is rethrown.
        /// </summary>
        public static string HttpRequestLoading(string url, Dictionary<string, string> dicParam
, string loadingtext = "", int timeout = 0)
        {
            string result = null;
            Exception exception = null;
            if (string.IsNullOrWhiteSpace(loadingtext))
            {
                // A blank caller text is replaced by this default.
                loadingtext = "订单处理中，请耐心等待...";
            }
            exception = null;
            BusLoadingWait waitWin = new BusLoadingWait(loadingtext);
            // The worker writes into the local result and exception variables that the polling
            // loop and the checks after ShowDialog read.
            waitWin.BWAsyn.DoWork += (s, e) =>
            {
                try
                {
                    //后台线程方式请求，任何异常均会关闭窗口。
                    result = HttpUtils.httpPost(url, dicParam, timeout);
                }
                catch (Exception ex)
                {
                    exception = ex;
                }
            };
            waitWin.RunBWAsyn();

            TimeOutService timeOutService = new TimeOutService(500);
            // Loops without sleeping, exiting early as soon as the worker has stored a non-null
            // result.
            while (!timeOutService.isTimeOutByMilliseconds())
            {
                if (result != null)
                {
                    break;
                }
            }

            if (exception != null)
            {
                // Rethrowing here lets PayBarcode's catch blocks tell a WebException apart from
                // other exceptions.
                throw exception;
            }

            //如果获取结果前，窗口被关闭,默认返回空
            if (result == null)
            {
                // Reached only when no reply arrived during polling; the modal window then decides
                // the outcome.
                if (waitWin.ShowDialog() == false && exception == null)
                {
                    return "";
                }
            }        
            // Covers an exception the worker captured while the dialog was open.
            if (exception != null)
            {
                throw exception;
            }
            return result;
        }


    }

}
