/*
 * Sends signed form posts to a payment gateway for a point-of-sale client and turns each XML reply
 * into a PaymentResult. It covers QR-code payment, barcode payment, order query, refund, refund
 * query and order close. Each of these request methods builds a parameter dictionary from the
 * terminal SN, shop id, a fresh 32-character nonce and its own fields, then signs it with GetSign,
 * sorts it with SortParam and posts it. A reply counts as a success only when busCode is "00" and
 * status is "1"; every method finally passes its Message through GetMsg. The terminal SN, terminal
 * key and shop id are cached in static fields, and PayBarcode also leaves its sent serial in
 * ClientSN for GetClientSNNew.
 */
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IBaseBusiness;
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
using System.Linq;
using System.Net;
using System.Text;
using System.Xml;

namespace ComBusinessLayer.WebApiBusiness
{
    /// <summary>
    /// BYPayBusiness 的摘要说明
    /// </summary>
    public class BYPayBusiness
    {
        //请求URI
        public static string BYPayURI = "http://127.0.0.1/leshua-scanpay-client/index.action";
        //交易回调地址
        public static string notify_url = "http://127.0.0.1:8899/laiohua";

        /// <summary>
        /// Store data access, used only by GetShopID to fetch the store record when no shop id is
        /// configured locally.
        /// </summary>
        private static IBaseBusiness.IStoreBusiness ssBLL = new BaseBusiness.StoreBusiness();
        //支付方式 
        public static string WeiChat = "W1";
        public static string Alipay = "A1";

        #region 辅助方法

        /// <summary>
        /// Cache filled by GetTerminalSN. Once it holds a non-blank value, later changes to
        /// StoreInfo.terminalsn are not picked up.
        /// </summary>
        private static string TerminalSN;
        /// <summary>
        /// 获取终端SN号
        /// </summary>
        /// <returns></returns>
        private static string GetTerminalSN()
        {
            // A blank or whitespace-only cache counts as unset, so a blank configured SN is read
            // again on every call instead of being kept.
            if (string.IsNullOrWhiteSpace(TerminalSN))
            {
                TerminalSN = CommBusiness.systemParam.StoreInfo.terminalsn;
            }
            return TerminalSN;
        }

        /// <summary>
        /// Secret appended to the text that GetSign hashes. It is cached in the same way as
        /// TerminalSN, so a changed key takes effect only while this field is still blank.
        /// </summary>
        private static string Terminalkey;
        /// <summary>
        /// 获取终端密钥
        /// </summary>
        /// <returns></returns>
        private static string GetTerminalkey()
        {
            if (string.IsNullOrWhiteSpace(Terminalkey))
            {
                Terminalkey = CommBusiness.systemParam.StoreInfo.terminalkey;
            }
            return Terminalkey;
        }

        /// <summary>
        /// 获取接入方
        /// </summary>
        /// <returns></returns>
        private static string GetAccept()
        {
            // The configured accept value is sent as the acceptAgent parameter by the payment
            // requests.
            return CommBusiness.systemParam.StoreInfo.accept.ToString();
        }


        /// <summary>
        /// 获取等待乐刷返回最大时间 默认30秒
        /// </summary>
        /// <returns></returns>
        private static int GetTimeOut()
        {
            int timeout = 30;
            // If TryParse fails it writes 0 into timeout and overwrites the initial 30, so the
            // check below is what restores the default. For example, "abc" and "-5" both give 30,
            // and "45" gives 45.
            int.TryParse(CommBusiness.systemParam.WechatPayTimeOutBYPay, out timeout);
            if (timeout <= 0)
            {
                timeout = 30;
            }
            return timeout;
        }

        /// <summary>
        /// 获取商户号（本地为空时从服务器获取）
        /// </summary>
        /// <returns></returns>
        private static string GetShopID()
        {
            // The shop id is looked up in three tiers: the static cache, then the local store
            // settings, then the server's store record looked up by the current store id.
            if (string.IsNullOrWhiteSpace(shopid))
            {
                shopid = CommBusiness.systemParam.StoreInfo.shopid;
                if (string.IsNullOrWhiteSpace(shopid))
                {
                    Log4NetService.NotesToFile("shopid 为空尝试从服务器获取商户号");
                    // If the server returns null, shopid stays blank, the request goes out with an
                    // empty shopId, and the next call tries the server again.
                    var sstore = ssBLL.GetStoreById(CommBusiness.GetSID().ToString());
                    if (sstore != null)
                    {
                        shopid = sstore.shopid;
                        // The value is written back into the local store settings so that other
                        // readers of StoreInfo see it as well.
                        CommBusiness.systemParam.StoreInfo.shopid = sstore.shopid;
                        Log4NetService.NotesToFile("获取shopid成功 " + JsonConvert.SerializeObject(sstore));
                    }
                }
            }
            return shopid;
        }

        /// <summary>
        /// 将 Dictionary 按照key排序
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        private static Dictionary<string, string> SortParam(Dictionary<string, string> param)
        {
            // Pairs are ordered by key with the default string comparison and copied into a new
            // dictionary in that order, which is the dictionary handed to httpPost.
            var dicSort = param.OrderBy(p => p.Key).ToDictionary(p => p.Key, o => o.Value);
            return dicSort;
        }
        /// <summary>
        /// 拼接Dictionary 参数
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        private static string GetHttpPostParam(Dictionary<String, String> param)
        {
            // Used only to build log text. Pairs are written in the dictionary's own order, and
            // values are appended as they are, without escaping.
            StringBuilder sb = new StringBuilder();

            foreach (KeyValuePair<string, string> objDic in param)
            {
                sb.Append(objDic.Key + "=" + objDic.Value + "&");
            }
            // Drops the trailing separator. An empty dictionary gives an empty string.
            string strParam = sb.ToString().TrimEnd('&');
            return strParam;
        }

        /// <summary>
        /// 将字典排序后 按照 key+value 拼接MD5 串 生成签名
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        private static string GetSign(Dictionary<string, string> param)
        {
            // The signature string is built from the key-sorted pairs, so the key order the caller
            // used does not matter. The caller must add "sign" only after this call, or the
            // signature would cover itself.
            var dicSort = param.OrderBy(p => p.Key);
            StringBuilder sb = new StringBuilder();
            foreach (KeyValuePair<string, string> objDic in dicSort)
            {
                sb.Append(objDic.Key + "=" + objDic.Value + "&");
            }
            string pairText = sb.ToString();
            var terminalkey = GetTerminalkey();

            // Example: for {b=2, a=1} and key K, the hashed text is "a=1&b=2&terminalKey=K", and
            // the Md5 helper's result is upper-cased.
            return EncryptionUtils.Md5(pairText + "terminalKey=" + terminalkey).ToUpper();
        }

        /// <summary>
        /// 转换支付方式 乐刷转当前系统 枚举值
        /// </summary>
        private static string CheckPayWay(string value)
        {
            //这里会有 W1 A1 X1 W2 A2 去掉12 根据12 确认支付方式

            switch (value)
            {
                // Gateway pay-way codes are mapped to system constants: the W and A variants
                // become wechat and alipay, X1 becomes unionpay and D1 becomes the DC constant.
                case "W1":
                case "W2":
                    return Constants.PAY_WECHAT;
                case "A1":
                case "A2":
                    return Constants.PAY_ALIPAY;
                case "X1":
                    return Constants.PAY_UNIONPAY;
                case "D1":
                    return Constants.PAY_DCPAY;
                default:
                    // Unknown codes, and null, come back unchanged. PayWay is therefore blank only
                    // if the code passed in was blank, which is the case PayBarcode covers with
                    // the reply's payWay.
                    return value;
            }
        }

        /// <summary>
        /// 请求提示
        /// </summary>
        /// <param name="message"></param>
        /// <returns></returns>
        private static string GetMsg(string message)
        {
            if (!string.IsNullOrWhiteSpace(message))
            {
                // The SN is read from the settings on each call rather than from the TerminalSN
                // cache. For example, "timeout" with SN "T01" becomes "timeout(T01)". An empty
                // message stays empty, so a success with no message carries no suffix.
                return message + "(" + CommBusiness.systemParam.StoreInfo.terminalsn + ")";
            }
            return message;
        }

        #endregion

        #region 公开属性

        /// <summary>
        /// Shop id cache shared by GetShopID and every request method.
        /// </summary>
        private static string shopid;

        /// <summary>
        /// 订单号
        /// </summary>
        private static string ClientSN ;

        #endregion

        #region 公开方法

        #region 扫一扫付款

        #region "付款码付款"
        /// <summary>
        /// Creates a QR-code order: the reply's codeUrl goes into QrCode for display. The post is
        /// made directly with a timeout of 30 and no waiting dialog, so the caller blocks until it
        /// finishes. Failures leave Success false with a message, and exceptions are caught and
        /// logged.
        /// </summary>
        public static PaymentResult PayQrcode(string billno, string amount, string payway)
        {
            PaymentResult pr = new PaymentResult();
            pr.Success = false;
            pr.Message = "";
            try
            {
                //终端SN
                string terminalsn = GetTerminalSN();
                //随机字符串 32位大小写字母加数字
                string noncestr = CommBusiness.GetRandomString(32);
                 
                // The '-' characters in billno are replaced with 'Z' so the only dash is the
                // separator before the time of day with its colons removed. For example, "A-01" at
                // 14:05:09.1234567 becomes "AZ01-140509.1234567".
                billno = billno.Replace('-', 'Z') + "-" + DateTime.Now.TimeOfDay.ToString().Replace(":", "");


                var dicParam = new Dictionary<string, string>
                {
                    //W1 微信正扫支付 A1 支付宝正扫支付
                    {"businessCode", "W1"}, 
                    {"payWay", payway},
                    {"terminalSN", terminalsn},
                    {"mchntOrderNo", ""},
                    {"clientSN", billno},
                    {"totalAmount", amount},
                    {"notifyUrl", notify_url},
                };
                //获取外网IP
                string wip = CommBusiness.GetExternalIPAddress(true);
                // When the external address is reported as the text "NULL", sourceIp is left out
                // of the request and is therefore also left out of the signature.
                if (!wip.Equals("NULL"))
                {
                    dicParam.Add("sourceIp", wip);
                }

                // Among the methods here, only this QR-code request sends the accept field.
                dicParam.Add("accept", "4");
                dicParam.Add("nonceStr", noncestr);
                dicParam.Add("acceptAgent", GetAccept());
                dicParam.Add("shopId", GetShopID());
                dicParam.Add("machNum", CommBusiness.GetMachNo());
                //生成签名
                string sign = GetSign(dicParam);
                dicParam.Add("sign", sign);
                var sortDictionary = SortParam(dicParam);
                // This log includes the sign, because the dictionary is logged after the sign was
                // added.
                Log4NetService.NotesToFile("发送" + BYPayURI + GetHttpPostParam(dicParam) + "\r\n");

                var retStr = HttpUtils.httpPost(BYPayURI, sortDictionary, 30);//30秒超时
                Log4NetService.NotesToFile("返回" + retStr + "\r\n\r\n");
                // An empty reply takes no branch, so the result ends with Success false and an
                // empty Message.
                if (!string.IsNullOrWhiteSpace(retStr))
                {
                    XmlDocument doc = new XmlDocument();
                    doc.LoadXml(retStr);
                    // The reply fields are looked up as children of the document's first node. A
                    // missing field throws and is reported through the catch below.
                    XmlNode xn = doc.FirstChild;

                    // The busCode check comes first: "00" means the request was handled, and
                    // status "1" means the order was created.
                    if (xn.SelectSingleNode("busCode").InnerText.Equals("00"))
                    {
                        if (xn.SelectSingleNode("status").InnerText.Equals("1"))
                        {
                            pr.Success = true;
                            pr.OrderNo = xn.SelectSingleNode("leshuaOrderNo").InnerText; //乐刷内部订单号
                            pr.QrCode = xn.SelectSingleNode("codeUrl").InnerText;         //用于生成二维码
                            pr.PaymentNo = xn.SelectSingleNode("thirdOrderNo").InnerText; //第三方订单号
                            pr.PayWay = CheckPayWay(payway);
                        }
                        else
                        {
                            // Here the message is the raw status value itself, not an error text.
                            pr.Message = xn.SelectSingleNode("status").InnerText;
                        }
                    }
                    else
                    {
                        pr.Message = xn.SelectSingleNode("errorMessage").InnerText;
                    }
                }

            }
            catch (Exception ex)
            {
                pr.Message = ex.Message;
                Log4NetService.NotesToFile("BYPayBusiness 异常" + ex.ToString());
            }

            // GetMsg runs on every path, including success and exceptions.
            pr.Message = GetMsg(pr.Message);

            return pr;


        }
        #endregion


        #region "条码付款"

        /// <summary>
        /// 条码支付
        /// </summary>
        /// <param name="billno">单号 客户端生产不可超过16位</param>
        /// <param name="amount">金额 单位元保留2小数</param>
        /// <param name="auth_code">付款码</param>
        /// <param name="payway">
        /// 方式 付款方式Alipay   Weixin  微信
        /// C1	乐刷C扫B支付宝	Alipay
        /// W1	微信正扫	Weixin
        /// W2	微信反扫	Weixin
        /// A1	支付宝正扫	Alipay
        /// A2	支付宝反扫	Alipay
        /// X1	银联二维码	Unionpay
        /// D1	数字货币	DCPAY
        /// </param>
        /// <param name="detailList">商品详情，微信、支付宝  银联微信端需要</param>
        /// <returns></returns>
        public static PaymentResult PayBarcode(string billno, string amount, string auth_code, string payway, ObservableCollection<t_sale_detail_tmpDto> detailList)
        {
            // Barcode payment: the customer's authCode is charged through HttpRequestLoading,
            // which shows a waiting dialog. A network exception or empty reply without a connect
            // failure is turned into a provisional success at the end of the method. The flags
            // IsWebException, IsConnectServerFail and IsException tell the caller which path the
            // result took.
            PaymentResult pr = new PaymentResult();
            pr.Success = false;
            pr.Message = "";

            try
            {
                //终端SN  需要在本地设置
                string terminalsn = GetTerminalSN();

                //随机字符串 32位大小写字母加数字
                string noncestr = CommBusiness.GetRandomString(32);

                // The serial is suffixed in the same way as in PayQrcode. For example, "B-7"
                // becomes "BZ7-093015.5000000" at 09:30:15.5.
                billno = billno.Replace('-', 'Z') + "-" + DateTime.Now.TimeOfDay.ToString().Replace(":", "");

                // Stored before the request is sent, so GetClientSNNew returns this serial even
                // when the payment then fails.
                ClientSN = billno;

                var dicParam = new Dictionary<string, string>
                {
                    {"businessCode", "W1"},
                    {"payWay", payway},
                    {"terminalSN", terminalsn},
                    {"mchntOrderNo", ""},
                    {"clientSN", billno},
                    {"totalAmount", amount},
                    {"notifyUrl", notify_url},
                    {"authCode", auth_code},
                };
                //获取外网IP
                string wip = CommBusiness.GetExternalIPAddress(true);
                if (!wip.Equals("NULL"))
                {
                    dicParam.Add("sourceIp", wip);
                }
               
                dicParam.Add("nonceStr", noncestr);
                dicParam.Add("acceptAgent", GetAccept());
                dicParam.Add("shopId", GetShopID());

                dicParam.Add("machNum", CommBusiness.GetMachNo());

                //传递商品信息
                if (payway == "W1" && CommBusiness.systemParam.uploadWXGoodsFlag == "1" && detailList != null)
                {
                    // Goods details are attached only when the pay way is W1, its upload flag is
                    // "1" and a list was given. An empty result means no item had a product code,
                    // so the field is left out.
                    string goodsDetail = GetWXGoodsDetail(detailList);
                    if (!string.IsNullOrWhiteSpace(goodsDetail))
                    {
                        dicParam.Add("goodsDetail", goodsDetail);
                    } 
                }

                //传递商品信息
                if (payway == "A1" && CommBusiness.systemParam.uploadZFBGoodsFlag == "1" && detailList != null)
                {
                    // This is the same rule for A1 and its flag, using the items-wrapped format.
                    string goodsDetail = GetZFBGoodsDetail(detailList);
                    if (!string.IsNullOrWhiteSpace(goodsDetail))
                    {
                        dicParam.Add("goodsDetail", goodsDetail);
                    }
                }

                //传递商品信息
                if (payway == "X1" && CommBusiness.systemParam.uploadYLGoodsFlag == "1" && detailList != null)
                {
                    // This is the same rule for X1 and its flag, using the goodsList format.
                    string goodsDetail = GetYLGoodsDetail(detailList);
                    if (!string.IsNullOrWhiteSpace(goodsDetail))
                    {
                        dicParam.Add("goodsDetail", goodsDetail);
                    }
                }

                //这里用于调试打印 服务器不通会卡死等待timeout过长
                var orgDicParam = new Dictionary<string, string>(dicParam);



                //生成签名 SortParam 签名需要
                string sign = GetSign(dicParam);
                // The sign is added only after orgDicParam was copied, so the log line below does
                // not show it.
                dicParam.Add("sign", sign);

                var sortDictionary = SortParam(dicParam);


                Log4NetService.NotesToFile("发送" + BYPayURI + GetHttpPostParam(orgDicParam) + "\r\n");


                // The post runs in the background behind a waiting dialog with the configured
                // timeout. If the dialog is closed with a false result, the reply is "" and the
                // empty-reply branch handles it.
                var retStr = HttpRequestLoading(BYPayURI, sortDictionary, ConstantMessages.AliPayingWarning, GetTimeOut());


                Log4NetService.NotesToFile("返回" + retStr + "\r\n\r\n");
                if (!string.IsNullOrWhiteSpace(retStr))
                {
                    XmlDocument doc = new XmlDocument();
                    doc.LoadXml(retStr);
                    XmlNode xn = doc.FirstChild;
                     
                    if (xn.SelectSingleNode("busCode").InnerText.Equals("00"))
                    {
                        if (xn.SelectSingleNode("status").InnerText.Equals("1"))
                        {
                            pr.Success = true;
                            pr.OrderNo = xn.SelectSingleNode("leshuaOrderNo").InnerText; //乐刷内部订单号
                            pr.PaymentNo = xn.SelectSingleNode("thirdOrderNo").InnerText; //第三方订单号
                            pr.PayWay = CheckPayWay(payway);

                            // The reply's own payWay is used only when the mapped value is blank
                            // and the node exists.
                            if (string.IsNullOrWhiteSpace(pr.PayWay) && xn.SelectSingleNode("payWay") != null)
                            {
                                pr.PayWay = CheckPayWay(xn.SelectSingleNode("payWay").InnerText);
                            }

                            // nextAction is parsed only when present and non-blank. Otherwise
                            // LeShuaOrderStatus keeps its default.
                            if (xn.SelectSingleNode("nextAction") != null && !string.IsNullOrWhiteSpace(xn.SelectSingleNode("nextAction").InnerText))
                            {
                                pr.LeShuaOrderStatus = Convert.ToInt32(xn.SelectSingleNode("nextAction").InnerText);

                            }
                            // After a success, ClientSN holds the gateway's thirdOrderNo, not the
                            // local serial, which stays in ClientSNCheck.
                            pr.ClientSN = pr.PaymentNo;
                            if (xn.SelectSingleNode("errorMessage") != null && !string.IsNullOrWhiteSpace(xn.SelectSingleNode("errorMessage").InnerText))
                            {
                                // A success can still carry an errorMessage, and it becomes the
                                // prompt shown to the user.
                                pr.Message = xn.SelectSingleNode("errorMessage").InnerText;//以此为提示
                            }
                        }
                        else
                        {
                            // On a non-success status, the status text and thirdOrderNo are still
                            // returned so the order can be tracked.
                            pr.Message = xn.SelectSingleNode("status").InnerText;
                            pr.PaymentNo = xn.SelectSingleNode("thirdOrderNo").InnerText;  //第三方订单号
                            pr.ClientSN = pr.PaymentNo;
                        }
                    }
                    else
                    {
                        pr.Message = xn.SelectSingleNode("errorMessage").InnerText;

                    }

                }
                else
                {
                    // An empty reply, including the case where the dialog was cancelled, is
                    // flagged like a network exception, so the fallback below applies.
                    pr.IsWebException = true;//为处理支付宝二维码未失效用户实际已支付问题
                    pr.Message = "客户端通知乐刷交易过程发生网络中断";

                }
            }
            catch (WebException webEx)
            {
                pr.IsWebException = true;

                pr.Message = webEx.Message;

                // This matches the localized "unable to connect to the remote server" message.
                // Only this case sets IsConnectServerFail and so skips the provisional success.
                if (pr.Message.Contains("无法连接到远程服务器"))
                {
                    pr.IsConnectServerFail = true;
                }

                Log4NetService.NotesToFile("BYPayBusiness 异常" + webEx.Status.ToString() + webEx.ToString());

            }
            catch (Exception ex)
            {
                // Other exceptions, including XML parse failures, set IsException but not
                // IsWebException, so they stay failures.
                pr.IsException = true;
                pr.Message = ex.Message;

                Log4NetService.NotesToFile("BYPayBusiness 异常" + ex.ToString());
            }

            // Always the serial that was sent, or the caller's billno if the failure happened
            // before the suffix was added.
            pr.ClientSNCheck = billno;


            pr.Message = GetMsg(pr.Message);

            //支付宝二维码问题，依然可以实际支付
            if (pr.IsWebException && !pr.IsConnectServerFail)
            {
                pr.Success = true;
                pr.LeShuaOrderStatus = 0;
                pr.PaymentNo = billno;
                pr.ClientSN = billno;
            }


            return pr;

        }

        #endregion

        #endregion

        #region 查单
        /// <summary>
        /// Looks up an order by thirdOrderNo. On success it returns status, order numbers, amount
        /// and mapped pay way. A gateway error sets status 8, and so does a non-success status that
        /// carries an errorCode.
        /// </summary>
        public static PaymentResult PayQuery(string third_order_id)
        {
            PaymentResult pr = new PaymentResult();
            pr.Success = false;
            pr.Message = "";

            try
            {
                //终端SN
                string terminalsn = GetTerminalSN();

                //随机字符串 32位大小写字母加数字
                string noncestr = CommBusiness.GetRandomString(32);


                var dicParam = new Dictionary<string, string>
                {

                    {"businessCode", "W1"},

                    {"terminalSN", terminalsn},
                    {"thirdOrderNo", third_order_id},

                    {"nonceStr", noncestr},
                    {"shopId", GetShopID()}
                };



                // The copy is taken before signing so the logged parameters do not show the sign.
                var orgDicParam = new Dictionary<string, string>(dicParam);

                //生成签名
                string sign = GetSign(dicParam);
                dicParam.Add("sign", sign);

                var sortDictionary = SortParam(dicParam);

                Log4NetService.NotesToFile("发送" + BYPayURI + GetHttpPostParam(orgDicParam) + "\r\n");


                // This post is made directly with the configured timeout and no waiting dialog.
                var retStr = HttpUtils.httpPost(BYPayURI, sortDictionary, GetTimeOut());


                Log4NetService.NotesToFile("返回" + retStr + "\r\n\r\n");
                if (!string.IsNullOrWhiteSpace(retStr))
                {
                    XmlDocument doc = new XmlDocument();
                    doc.LoadXml(retStr);
                    XmlNode xn = doc.FirstChild;

                    if (xn.SelectSingleNode("busCode").InnerText.Equals("00"))
                    {
                        if (xn.SelectSingleNode("status").InnerText.Equals("1"))
                        {
                            pr.Success = true;
                            // nextAction is required here. A missing or non-numeric value throws,
                            // and the outer catch reports it.
                            pr.LeShuaOrderStatus = Convert.ToInt32(xn.SelectSingleNode("nextAction").InnerText);  //订单状态 

                            pr.OrderNo = xn.SelectSingleNode("leshuaOrderNo").InnerText;                               //乐刷内部订单号
                            pr.PaymentNo = xn.SelectSingleNode("thirdOrderNo").InnerText;                              //第三方订单号
                          
                            pr.Amount = xn.SelectSingleNode("totalAmount").InnerText;                                  //订单总金额
                          
                            pr.PayWay = CheckPayWay(xn.SelectSingleNode("payWay").InnerText);                          //支付方式

                            // As in PayBarcode, ClientSN mirrors the gateway's thirdOrderNo.
                            pr.ClientSN = pr.PaymentNo;

                            // On this path errorMessage is optional.
                            if (xn.SelectSingleNode("errorMessage") != null)
                            {
                                pr.Message = xn.SelectSingleNode("errorMessage").InnerText;
                            }

                        }
                        else
                        {
                            // Status 8 is set only when an errorCode is present. Without one,
                            // LeShuaOrderStatus keeps its default while Message is still filled.
                            if (xn.SelectSingleNode("errorCode") != null)
                            {
                                pr.ErrorCode = xn.SelectSingleNode("errorCode").InnerText;
                                pr.LeShuaOrderStatus = 8;
                            }

                            pr.Message = xn.SelectSingleNode("errorMessage").InnerText;
                        }
                    }
                    else
                    {
                        // When busCode is not "00", status is set to 8 whether or not errorCode
                        // exists.
                        pr.LeShuaOrderStatus = 8;
                        pr.Message = xn.SelectSingleNode("errorMessage").InnerText;

                    }

                }
                else
                {
                    // An empty reply gives a failure message but no status code.
                    pr.Message = "客户端通知乐刷交易过程发生网络中断,查询失败";
                }
            }
            catch (Exception ex)
            {
                pr.Message = ex.Message;
                Log4NetService.NotesToFile("BYPayBusiness 异常" + ex.ToString());
            }

            pr.Message = GetMsg(pr.Message);
            return pr;
        }
        #endregion

        #region 退款
        /// <summary>
        /// 申请退款
        /// </summary>
        /// <param name="third_order_id">原交易第三方订单号</param>
        /// <param name="leshua_order_id">原交易乐刷订单号 必填</param>
        /// <param name="refund_amount">退款金额 单位元</param>
        /// <param name="original_total_amount">原交易总金额 单位元</param>
        /// <returns></returns>
        public static PaymentResult Refund(string third_order_id, string leshua_order_id, string refund_amount, string original_total_amount)
        {
            // Requests a refund of the original order. A new merchant refund id is generated on
            // each call, so calling again makes a new refund request rather than repeating the
            // earlier one.
            PaymentResult pr = new PaymentResult();
            pr.Success = false;
            pr.Message = "";

            try
            {
                //终端SN
                string terminalsn = GetTerminalSN();
                //随机字符串 32位大小写字母加数字
                string noncestr = CommBusiness.GetRandomString(32);

                // The id is the machine number, a twelve-digit timestamp and twelve random
                // characters.
                string merchantRefundId = GetMerchantRefundId();

                var dicParam = new Dictionary<string, string>
                {
                    {"businessCode", "W1"},
                    {"terminalSN", terminalsn},
                    {"thirdOrderNo", third_order_id}, //第三方订单号
                    {"leshuaOrderNo", leshua_order_id}, //乐刷订单号 必填项
                    {"refundAmount", refund_amount},  //退款金额
                    {"merchantRefundId", merchantRefundId}, //退货商户订单号 全局唯一
                    {"originalTotalAmount", original_total_amount}, //原交易金额

                    {"nonceStr", noncestr},
                    {"shopId", GetShopID()},
                };

                var orgDicParam = new Dictionary<string, string>(dicParam);

                //生成签名
                string sign = GetSign(dicParam);
                dicParam.Add("sign", sign);

                // These ids are set before the post, so even a failed or interrupted result
                // carries the MerchantRefundId that RefundQuery later reads from its queryResult
                // argument.
                pr.OrderNo = leshua_order_id;
                pr.PaymentNo = third_order_id;
                pr.MerchantRefundId = merchantRefundId;


                var sortDictionary = SortParam(dicParam);

                Log4NetService.NotesToFile("发送" + BYPayURI + GetHttpPostParam(orgDicParam) + "\r\n");

                // This post is made directly with the configured timeout.
                var retStr = HttpUtils.httpPost(BYPayURI, sortDictionary, GetTimeOut());


                Log4NetService.NotesToFile("返回" + retStr + "\r\n\r\n");
                if (!string.IsNullOrWhiteSpace(retStr))
                {
                    XmlDocument doc = new XmlDocument();
                    doc.LoadXml(retStr);
                    XmlNode xn = doc.FirstChild;

                    if (xn.SelectSingleNode("busCode").InnerText.Equals("00"))
                    {
                        if (xn.SelectSingleNode("status").InnerText.Equals("1"))
                        {
                            pr.Success = true;
                            // refundOrderNo is required on success. It is passed back to
                            // RefundQuery through queryResult.RefundOrderNo.
                            pr.RefundOrderNo = xn.SelectSingleNode("refundOrderNo").InnerText; //退款单号
                            pr.OrderNo = leshua_order_id;
                            pr.PaymentNo = third_order_id;//第三方 订单号
                        }
                        else
                        {
                            // On both failure paths errorMessage is read without a null check. If
                            // it is missing, the outer catch takes over.
                            pr.Message = xn.SelectSingleNode("errorMessage").InnerText;
                        }
                    }
                    else
                    {
                        pr.Message = xn.SelectSingleNode("errorMessage").InnerText;
                    }
                }
                else
                {
                    pr.Message = "客户端通知乐刷交易过程发生网络中断";
                }
            }
            catch (Exception ex)
            {
                pr.Message = ex.Message;

                Log4NetService.NotesToFile("BYPayBusiness 异常" + ex.ToString());
            }
            pr.Message = GetMsg(pr.Message);
            return pr;
        }

        /// <summary>
        /// 查询退款
        /// </summary>
        /// <param name="third_order_id"></param>
        /// <param name="leshua_order_id"></param>
        /// <param name="queryResult"></param>
        /// <returns></returns>
        public static PaymentResult RefundQuery(string third_order_id, string leshua_order_id, PaymentResult queryResult)
        {
            // Queries a refund using the MerchantRefundId from the earlier Refund result, and
            // refundOrderNo when that result has one. queryResult must not be null, because it is
            // read before the request is built.
            PaymentResult pr = new PaymentResult();
            pr.Success = false;
            pr.Message = "";

            try
            {
                //终端SN
                string terminalsn = GetTerminalSN();
                //随机字符串 32位大小写字母加数字
                string noncestr = CommBusiness.GetRandomString(32);

                // A local copy of the cached shop id; it shadows the static field within this
                // method.
                string shopid = GetShopID();

                var dicParam = new Dictionary<string, string>
                {
                    {"businessCode","W1"},
                    {"terminalSN", terminalsn},
                    {"thirdOrderNo", third_order_id},    //第三方订单号
                    {"leshuaOrderNo", leshua_order_id}, //乐刷内部订单号 
                    {"merchantRefundId",queryResult.MerchantRefundId},//退款单内部订单号


                    {"nonceStr", noncestr},
                    {"shopId",  shopid}
                };
                // Sent only when Refund got a refund number back. The key is then also covered by
                // the signature.
                if (!string.IsNullOrWhiteSpace(queryResult.RefundOrderNo))
                {
                    dicParam.Add("refundOrderNo", queryResult.RefundOrderNo);
                }

                // The copy is taken before signing and used only for the log.
                var dicShow = new Dictionary<string, string>(dicParam);

                //生成签名
                string sign = GetSign(dicParam);
                dicParam.Add("sign", sign);

                var sortDictionary = SortParam(dicParam);

                Log4NetService.NotesToFile("发送" + BYPayURI + GetHttpPostParam(dicShow) + "\r\n");

                var retStr = HttpUtils.httpPost(BYPayURI, sortDictionary, GetTimeOut());


                Log4NetService.NotesToFile("返回" + retStr + "\r\n\r\n");
                if (!string.IsNullOrWhiteSpace(retStr))
                {
                    XmlDocument doc = new XmlDocument();
                    doc.LoadXml(retStr);
                    XmlNode xn = doc.FirstChild;

                    if (xn.SelectSingleNode("busCode").InnerText.Equals("00"))
                    {
                        if (xn.SelectSingleNode("status").InnerText.Equals("1"))
                        {
                            pr.Success = true;

                            // nextAction is required and is parsed before the optional fields, so
                            // a bad value fails the whole call.
                            pr.LeShuaOrderStatus = Convert.ToInt32(xn.SelectSingleNode("nextAction").InnerText);//订单状态

                            // Failures in the optional fields below are only logged. Success stays
                            // true with whatever fields were filled before the error.
                            try
                            {
                                if (xn.SelectSingleNode("refundOrderNo") != null)
                                {
                                    pr.RefundOrderNo = xn.SelectSingleNode("refundOrderNo").InnerText; //退款单号
                                }
                                pr.OrderNo = xn.SelectSingleNode("leshuaOrderNo").InnerText;            //乐刷内部订单号
                                pr.PaymentNo = xn.SelectSingleNode("thirdOrderNo").InnerText;            //第三方订单号

                                if (xn.SelectSingleNode("totalAmount") != null)
                                {
                                    pr.Amount = xn.SelectSingleNode("totalAmount").InnerText;              //订单总金额
                                }
                            }
                            catch (Exception ex)
                            {
                                Log4NetService.NotesToFile("BYPayBusiness 异常" + ex.ToString());
                            }


                        }
                        else
                        {
                            pr.Message = xn.SelectSingleNode("errorMessage").InnerText;
                        }
                    }
                    else
                    {
                        pr.Message = xn.SelectSingleNode("errorMessage").InnerText;
                    }
                }
                else
                {
                    pr.Message = "客户端通知乐刷交易过程发生网络中断";
                }
            }
            catch (Exception ex)
            {
                pr.Message = ex.Message;

                Log4NetService.NotesToFile("BYPayBusiness 异常" + ex.ToString());
            }

            pr.Message = GetMsg(pr.Message);

            return pr;
        }

        #endregion

        #region 关单
        /// <summary>
        /// 关单
        /// </summary>
        /// <param name="third_order_id">第三方订单号</param>
        /// <returns></returns>
        public static PaymentResult CloseOrder(string third_order_id)
        {
            // Closes an order by thirdOrderNo. On success it returns the order's status, numbers,
            // amount and pay way. A WebException is flagged through IsWebException, but unlike
            // PayBarcode it is never turned into a success.
            PaymentResult pr = new PaymentResult();
            pr.Success = false;
            pr.Message = "";

            try
            {
                //终端SN
                string terminalsn = GetTerminalSN();

                //随机字符串 32位大小写字母加数字
                string noncestr = CommBusiness.GetRandomString(32);


                var dicParam = new Dictionary<string, string>
                {

                    {"businessCode", "W1"},
                    {"terminalSN", terminalsn},
                    {"thirdOrderNo", third_order_id},

                    {"nonceStr", noncestr},
                    {"shopId", GetShopID()}
                };

                //生成签名
                string sign = GetSign(dicParam);
                dicParam.Add("sign", sign);

                var sortDictionary = SortParam(dicParam);

                // This log line includes the sign, because the dictionary is logged after signing.
                Log4NetService.NotesToFile("发送" + BYPayURI + GetHttpPostParam(dicParam) + "\r\n");

                var retStr = HttpUtils.httpPost(BYPayURI, sortDictionary, GetTimeOut());


                Log4NetService.NotesToFile("返回" + retStr + "\r\n\r\n");
                if (!string.IsNullOrWhiteSpace(retStr))
                {
                    XmlDocument doc = new XmlDocument();
                    doc.LoadXml(retStr);
                    XmlNode xn = doc.FirstChild;

                    if (xn.SelectSingleNode("busCode").InnerText.Equals("00"))
                    {
                        if (xn.SelectSingleNode("status").InnerText.Equals("1"))
                        {
                            pr.Success = true; //状态判断
                            // nextAction is required on the success path. A missing or non-numeric
                            // value is reported through the outer catch.
                            pr.LeShuaOrderStatus = Convert.ToInt32(xn.SelectSingleNode("nextAction").InnerText);//订单状态 
                            
                            pr.OrderNo = xn.SelectSingleNode("leshuaOrderNo").InnerText;                        //乐刷内部订单号
                            pr.PaymentNo = xn.SelectSingleNode("thirdOrderNo").InnerText;                      //第三方订单号
                            pr.Amount =pr.Amount = xn.SelectSingleNode("totalAmount").InnerText;                          //订单总金额

                            // payWay is optional here, unlike in PayQuery.
                            if (xn.SelectSingleNode("payWay") != null)
                            {
                                pr.PayWay = CheckPayWay(xn.SelectSingleNode("payWay").InnerText);                 //支付方式
                            }
                            pr.ClientSN = pr.PaymentNo;
                        }
                        else
                        {
                            // errorCode is copied when present, but no status code is set, unlike
                            // in PayQuery.
                            if (xn.SelectSingleNode("errorCode") != null)
                            {
                                pr.ErrorCode = xn.SelectSingleNode("errorCode").InnerText;
                            }
                            pr.Message = xn.SelectSingleNode("errorMessage").InnerText;

                            // A non-success reply can still name the order, so PaymentNo and
                            // ClientSN are filled when thirdOrderNo is present.
                            if (xn.SelectSingleNode("thirdOrderNo") != null)
                            {
                                pr.PaymentNo = xn.SelectSingleNode("thirdOrderNo").InnerText;//第三方订单号
                                pr.ClientSN = pr.PaymentNo;
                            }
                        }
                    }
                    else
                    {
                        pr.Message = xn.SelectSingleNode("errorMessage").InnerText;
                    }
                }
                else
                {
                    // Unlike the other request methods, an empty reply gives an empty message, so
                    // the caller sees a failure with no text.
                    pr.Message = "";
                }
            }
            catch (WebException webEx)
            {
                pr.Message = webEx.Message;
                // IsConnectServerFail is not set here, so callers cannot tell a refused connection
                // apart from other network errors.
                pr.IsWebException = true;
                Log4NetService.NotesToFile("BYPayBusiness 异常" + webEx.ToString());
            }
            catch (Exception ex)
            {
                pr.Message = ex.Message;
                Log4NetService.NotesToFile("BYPayBusiness 异常" + ex.ToString());
            }

            pr.Message = GetMsg(pr.Message);

            return pr;
        }
        #endregion

        #endregion

        #region 扩展

        /// <summary>
        /// Returns the suffixed serial from the most recent PayBarcode call in this process, or
        /// null if there has been none.
        /// </summary>
        public static string GetClientSNNew()
        {
            return ClientSN;
        }

         
        /// <summary>
        /// 获取退款商户订单号
        /// </summary>
        /// <returns></returns>
        public static string GetMerchantRefundId()
        {

            // Example: machine "M01" gives "M01", then twelve digits of date and time, then twelve
            // random characters.
            return CommBusiness.GetMachNo() + DateTime.Now.ToString("yyyyMMddhhmm") + CommBusiness.GetRandomString(12);
        }

        //C端微信条码支付商品详情生成 按规则要求将所有商品 按Json 格式序列化 上传
        #region "支付宝条码支付"
        public static string GetWXGoodsDetail(ObservableCollection<t_sale_detail_tmpDto> list)
        {
            // Builds the W1 goods detail as a top-level JSON array of goods_id, goods_name,
            // quantity and price objects. Items with a blank product code are skipped.
            List<Dictionary<object, object>> wxGoodsList = new List<Dictionary<object, object>>();
            foreach (var goodsInfo in list)
            {
                if (!string.IsNullOrWhiteSpace(goodsInfo.productcode))
                {
                    Dictionary<object, object> item = new Dictionary<object, object>();
                    item.Add("goods_id", goodsInfo.productcode);
                    item.Add("goods_name", ReplaceProductName(goodsInfo.productname));
                    item.Add("quantity", goodsInfo.qty);
                    // The price is rounded to two places and multiplied by 100, so 12.3456 is sent
                    // as 1235 hundredths.
                    item.Add("price", Math.Round(goodsInfo.rrprice, 2) * 100);
                    wxGoodsList.Add(item);
                }
            }

            if (wxGoodsList.Count > 0)
            {
                return Newtonsoft.Json.JsonConvert.SerializeObject(wxGoodsList);
            }
            // An empty string tells PayBarcode to leave goodsDetail out.
            return "";
        }
        /// <summary>
        /// 支付宝条码支付
        /// </summary>
        /// <returns></returns>
        public static string GetZFBGoodsDetail(ObservableCollection<t_sale_detail_tmpDto> list)
        {
            // Builds the A1 goods detail using the same fields and item rules as the W1 builder.
            List<Dictionary<object, object>> wxGoodsList = new List<Dictionary<object, object>>();
            foreach (var goodsInfo in list)
            {
                if (!string.IsNullOrWhiteSpace(goodsInfo.productcode))
                {
                    Dictionary<object, object> item = new Dictionary<object, object>();
                    item.Add("goods_id", goodsInfo.productcode);
                    item.Add("goods_name", ReplaceProductName(goodsInfo.productname));
                    item.Add("quantity", goodsInfo.qty);
                    // Unlike the other builders, the price stays in whole units as text, so
                    // 12.3456 is sent as "12.35".
                    item.Add("price", Math.Round(goodsInfo.rrprice, 2) + "");
                    wxGoodsList.Add(item);
                }
            }

            if (wxGoodsList.Count > 0)
            {
                // The array is wrapped as {"items":[...]}.
                return Newtonsoft.Json.JsonConvert.SerializeObject(new Dictionary<object, object>() { { "items", wxGoodsList } });
            }
            return "";
        }
        /// <summary>
        /// 特殊符号预处理
        /// </summary>
        /// <param name="productName"></param>
        /// <returns></returns>
        public static string ReplaceProductName(string productName)
        {
            // Strips a fixed set of punctuation from product names before they are sent: the
            // bullet dot, full-width tilde, em and en dashes, left single quote, ideographic comma
            // and full-width colon.
            string tmp = productName;
            if (string.IsNullOrWhiteSpace(tmp))
            {
                // A null or blank name is returned as it is.
                return tmp;
            }
            if (tmp.IndexOf("•") >= 0)
            {
                tmp = tmp.Replace("•", "");
            }
            if (tmp.IndexOf("～") >= 0)
            {
                tmp = tmp.Replace("～", "");
            }
            if (tmp.IndexOf("—") >= 0)
            {
                tmp = tmp.Replace("—", "");
            }
            if (tmp.IndexOf("–") >= 0)
            {
                tmp = tmp.Replace("–", "");
            }
            if (tmp.IndexOf("‘") >= 0)
            {
                tmp = tmp.Replace("‘", "");
            }
            if (tmp.IndexOf("、") >= 0)
            {
                tmp = tmp.Replace("、", "");
            }
            if (tmp.IndexOf("：") >= 0)
            {
                tmp = tmp.Replace("：", "");
            }
            return tmp;
        }

        /// <summary>
        /// 银联条码支付
        /// </summary>
        /// <returns></returns>
        public static string GetYLGoodsDetail(ObservableCollection<t_sale_detail_tmpDto> list)
        {
            // Builds the X1 goods detail using the same item rules, but with camelCase keys
            // goodsId and goodsName.
            List<Dictionary<object, object>> wxGoodsList = new List<Dictionary<object, object>>();
            foreach (var goodsInfo in list)
            {
                if (!string.IsNullOrWhiteSpace(goodsInfo.productcode))
                {
                    Dictionary<object, object> item = new Dictionary<object, object>();
                    item.Add("goodsId", goodsInfo.productcode);
                    item.Add("goodsName", ReplaceProductName(goodsInfo.productname));
                    item.Add("quantity", goodsInfo.qty);
                    // The price uses the same conversion as the W1 builder: rounded to two places
                    // and multiplied by 100.
                    item.Add("price", Math.Round(goodsInfo.rrprice, 2) * 100);
                    wxGoodsList.Add(item);
                }
            }

            if (wxGoodsList.Count > 0)
            {
                // The array is wrapped as {"goodsList":[...]}.
                return Newtonsoft.Json.JsonConvert.SerializeObject(new Dictionary<object, object>() { { "goodsList", wxGoodsList } });
            }
            return "";
        }
        #endregion

        /// <summary>
        /// HTTP请求加载
        /// </summary>
        /// <param name="url"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public static string HttpRequestLoading(string url, Dictionary<String, String> dicParam,string loadingtext="", int timeout = 0)
        {
            // The reply text and any exception are written by the background post and read on this
            // thread. A null retstr means no reply has arrived yet.
            String retstr = null;
            Exception exp = null;
            // A blank loading text falls back to the default payment prompt.
            if (string.IsNullOrWhiteSpace(loadingtext))
            {
                loadingtext = "支付中...";
            }
            BusLoadingWait wait = new BusLoadingWait(loadingtext);
            // The post runs inside the wait object's background worker. Its exception is stored
            // and rethrown on the calling thread, so WebException still reaches PayBarcode's own
            // catch.
            wait.BWAsyn.DoWork += (s, e) =>
            {
                try
                {
                    retstr = HttpUtils.httpPost(url, dicParam,timeout);
                }
                catch (Exception exps)
                {
                    exp = exps;
                }
            };

            wait.RunBWAsyn();

            // Before showing any dialog the method waits briefly, looping until the TimeOutService
            // limit passes or a reply arrives, so fast replies never bring up the dialog.
            var timeService = new TimeOutService(500);
            while (!timeService.isTimeOutByMilliseconds())
            {
                if (retstr != null)
                {
                    break;
                }
            }

            // An exception that happened during the short wait is rethrown at once.
            if (exp != null)
            {
                throw exp;
            }

            if (retstr == null)
            {
                // The modal dialog blocks the caller while the background post finishes.
                var result = wait.ShowDialog();
                // The exception is checked again because the post may have failed while the dialog
                // was open.
                if (exp != null)
                {
                    throw exp;
                }
                // A false dialog result gives "", which PayBarcode handles in its empty-reply
                // branch.
                if (result == false)
                {
                    return "";
                }
            }

            return retstr;
        }

        #endregion



    }
}
