/*
 * Wraps a remote payment gateway's pay, refund, query, cancel and precreate calls and turns each
 * reply into a PaymentResult. Each public entry reads the terminal serial and key, builds a JSON
 * body by hand with escaped values, signs it as the MD5 of body plus key, posts it, and logs both
 * the request and the reply. Replies are read in two levels: an outer code, then a biz_response
 * inside result, with data holding the order fields. Pay alone sends its request through
 * HttpRequestLoading, where a waiting dialog may appear. Pay also stores the last generated client
 * order number in static state that GetClientSNNew returns.
 */
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.WebApiBusiness;
using Models;
using Models.InputModels;
using Models.OutputModels;
using Models.PayModels;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SeviceLayer;
using SeviceLayer.ServiceHelper;
using System;
using System.ComponentModel;
using System.Linq;
using System.Net;
using System.Text;
using System.Windows;

namespace ComBusinessLayer.BaseBusiness
{
    /// <summary>
    /// 收钱吧对接支付
    /// </summary>
    public class ShowQianBaBusiness
    {
        /// <summary>
        /// Process-wide cache: once a non-blank value is held it is never re-read, so later changes
        /// to the system parameters are not picked up.
        /// </summary>
        private static string terminalsn;//终端号
        /// <summary>
        /// Secret appended to each request body before hashing; it is never put into the body
        /// itself.
        /// </summary>
        private static string terminalkey;//终端秘钥
        /// <summary>
        /// 客户端订单号
        /// </summary>
        private static string clientSNCheck;

        /// <summary>
        /// 获取terminalsn
        /// </summary>
        /// <returns></returns>
        public static string GetTerminalSN()
        {
            // System parameters are read only while the cache is null, empty or whitespace, so a
            // blank setting is read again on every call.
            if (string.IsNullOrWhiteSpace(terminalsn))
            {
                terminalsn = CommBusiness.systemParam.StoreInfo.terminalsn;//系统参数中保存有
            }
            return terminalsn;
        }
        /// <summary>
        /// 获取terminalkey
        /// </summary>
        /// <returns></returns>
        public static string GetTerminalKey()
        {
            if (string.IsNullOrWhiteSpace(terminalkey))
            {
                terminalkey = CommBusiness.systemParam.StoreInfo.terminalkey;//系统参数中保存有
            }
            return terminalkey;
        }
        /// <summary>
        /// 客户收款入口
        /// </summary>
        /// <param name="client_sn"></param>
        /// <param name="total_amount"></param>
        /// <param name="dynamic_id"></param>
        /// <param name="subject"></param>
        /// <param name="payway"></param>
        /// <returns></returns>       
        public static Models.PayModels.PaymentResult Pay(string client_sn, string total_amount, string dynamic_id, string subject, string payway)
        {

            // These locals shadow the static fields of the same names and hold whatever the
            // getters return, possibly blank.
            string terminalsn = GetTerminalSN();
            string terminalkey = GetTerminalKey();
            string userCode = CommBusiness.GetLoginUserCode();
            PaymentResult rs = new PaymentResult();
            rs.Success = false;
            rs.Message = "";
            // Without both values no request can be signed, so the result returns early with
            // Success false and ClientSNCheck left unset.
            if (string.IsNullOrWhiteSpace(terminalsn) || string.IsNullOrWhiteSpace(terminalkey))
            {
                rs.Message = ConstantMessages.NoTerminalSNWarning;
                return rs;
            }

            if (string.IsNullOrEmpty(subject))
            {
                subject = ConstantMessages.OrderPayName;
            }
            // A dynamic_id starting with "18" is sent with an empty payway, overriding the
            // caller's value; any other code keeps the caller's payway.
            if (dynamic_id.StartsWith("18"))
            {
                payway = "";
            }
			
			    //客户端生成的订单号，如果有一样的则会被拒绝
                string clientSN = client_sn + "SEP" + DateTime.Now.ToString("HHmmssffff");
                // The sent number is client_sn plus "SEP" plus local time as hours, minutes,
                // seconds and four fractional digits. For example, "A100" at 14:05:09.1234 gives
                // "A100SEP1405091234". It is also kept in clientSNCheck for GetClientSNNew.
                clientSNCheck = clientSN;
                // The exact string built here is both signed and sent, so any change to field
                // order, spacing or escaping changes the signature.
                StringBuilder builder = new StringBuilder();
                builder.Append("{");
                builder.Append("\"terminal_sn\":" + JsonString(terminalsn) + ",");
                builder.Append("\"client_sn\":" + JsonString(clientSN) + ",");
                builder.Append("\"total_amount\":" + JsonString(total_amount) + ",");
                builder.Append("\"dynamic_id\":" + JsonString(dynamic_id) + ",");
                builder.Append("\"subject\":" + JsonString(subject) + ",");
                builder.Append("\"operator\":" + JsonString(userCode) + ",");
                // payway is the last field and has no trailing comma; a field added after it needs
                // one here.
                builder.Append("\"payway\":" + JsonString(payway));
                builder.Append("}");

                string url = Constants.ShouQianBa_URI + "pay";

                // The signature on the next line is the MD5 of this body followed by the terminal
                // key; it is sent together with the terminal serial.
                string body = builder.ToString();

                //签名验证
                string sign = EncryptionUtils.Md5(body + terminalkey);
                try
                {
                    Log4NetService.NotesToFile("请求地址：" + url + "--请求参数：" + body + "END");

                    // HttpRequestLoading may show a modal waiting dialog and returns an empty
                    // string when that dialog closes with a false result.
                    string response = HttpRequestLoading(url, body, terminalsn, sign, ConstantMessages.AliPayingWarning, 30);
                    Log4NetService.NotesToFile("应答报文：" + response);
                    // A blank reply, including one from a dismissed dialog, leaves Success false
                    // and sets IsWebException, the same flag a network failure sets.
                    if (!string.IsNullOrWhiteSpace(response))
                    {
                        // The outer code says whether the gateway accepted the request. Only when
                        // it is "Success" is result parsed for biz_response, which carries the
                        // payment outcome and overwrites ResultCode.
                        JObject JO_2 = (JObject)JsonConvert.DeserializeObject(response);
                        rs.ResultCode = JO_2["code"].ToString();
                        if ("Success".Equals(rs.ResultCode))
                        {
                            // result is turned back into text and parsed again into its own
                            // JObject; data below is handled the same way.
                            JObject JO_3 = (JObject)JsonConvert.DeserializeObject(JO_2["result"].ToString());
                            rs.ResultCode = JO_3["biz_response"].ToString();
                            if ("Success".Equals(rs.ResultCode))
                            {
                                rs.Success = true;
                                JObject JO_4 = (JObject)JsonConvert.DeserializeObject(JO_3["data"].ToString());
                                rs.Message = ConstantMessages.PaySuccessfully;
                                rs.PaymentNo = JO_4["sn"].ToString();
                                rs.OrderNo = JO_4["order_sn"].ToString();
                                rs.ClientSN = JO_4["client_sn"].ToString();
                                // order_status is optional in a successful reply, unlike sn,
                                // order_sn and client_sn, which are read unconditionally.
                                if (JO_4["order_status"] != null && !string.IsNullOrWhiteSpace(JO_4["order_status"].ToString()))
                                {
                                    rs.OrderStatus = JO_4["order_status"].ToString();
                                }
                            }
                            else
                            {
                                // On a business failure, order status, client_sn and order_sn are
                                // copied only when present and non-blank, while error_code and
                                // error_message are read unconditionally.
                                if (JO_3["data"]["order_status"] != null && !string.IsNullOrWhiteSpace(JO_3["data"]["order_status"].ToString()))
                                {
                                    rs.OrderStatus = JO_3["data"]["order_status"].ToString();
                                }

                                if (JO_3["data"]["client_sn"] != null && !string.IsNullOrWhiteSpace(JO_3["data"]["client_sn"].ToString()))
                                {
                                    rs.ClientSN = JO_3["data"]["client_sn"].ToString();
                                }
                                if (JO_3["data"]["order_sn"] != null && !string.IsNullOrWhiteSpace(JO_3["data"]["order_sn"].ToString()))
                                {
                                    rs.OrderNo = JO_3["data"]["order_sn"].ToString();
                                }

                                rs.ErrorCode = JO_3["error_code"].ToString();
                                rs.Message = JO_3["error_message"].ToString();
                            }
                        }
                        else
                        {
                            // When the outer code is not "Success", the error fields come from the
                            // top level of the reply, not from result.
                            rs.ErrorCode = JO_2["error_code"].ToString();
                            rs.Message = JO_2["error_message"].ToString();
                        }
                    }
                    else
                    {
                         rs.IsWebException = true;
                    }
                }
                catch (WebException webex)
                {
                    // Only network failures set IsWebException; parse errors and missing fields
                    // fall to the general catch with the flag left false.
                    rs.IsWebException = true;
                    rs.Message = webex.Message;
                    Log4NetService.NotesToFile("网络异常等出错情况：" + webex.ToString());
                }
                catch (Exception ex)
                {
                    rs.Message = ex.Message;
                    Log4NetService.NotesToFile("网络异常等出错情况：" + ex.ToString());
                }
                // Every path past the terminal check records the generated number on the result,
                // failures included, so the order can still be looked up by client_sn.
                rs.ClientSNCheck = clientSN;
                return rs;
        }

        /// <summary>
        /// 退款入口
        /// </summary>
        /// <param name="sn"></param>
        /// <param name="refund_request_no"></param>
        /// <param name="refund_amount"></param>
        /// <returns></returns>
        public static Models.PayModels.PaymentResult Refund(string sn, string refund_request_no, string refund_amount)
        {
            // Terminal values are read the same lazy way as in Pay.
            string terminalsn = GetTerminalSN();
            string terminalkey = GetTerminalKey();
            //收钱吧侧的操作员
            string userCode = CommBusiness.GetLoginUserCode();

            PaymentResult rs = new PaymentResult();
            rs.Success = false;
            rs.Message = "";

            // Same guard as Pay, but the message is a literal rather than a shared constant.
            if (string.IsNullOrWhiteSpace(terminalsn) || string.IsNullOrWhiteSpace(terminalkey))
            {
                rs.Message = "收钱吧支付的终端参数未维护！";
                return rs;
            }

            // refund_request_no goes out exactly as given; unlike Pay's client number it gets no
            // time suffix.
            StringBuilder builder = new StringBuilder();
            builder.Append("{");
            builder.Append("\"terminal_sn\":" + JsonString(terminalsn) + ",");
            builder.Append("\"sn\":" + JsonString(sn) + ",");
            builder.Append("\"refund_request_no\":" + JsonString(refund_request_no) + ",");
            builder.Append("\"refund_amount\":" + JsonString(refund_amount) + ",");
            builder.Append("\"operator\":" + JsonString(userCode));
            builder.Append("}");

            string body = builder.ToString();

            //签名验证
            string sign = EncryptionUtils.Md5(body + terminalkey);

            string url = Constants.ShouQianBa_URI + "refund";

            try
            {
                Log4NetService.NotesToFile( "请求地址：" + url + "--请求参数：" + body + "END");

                // Posts directly, with no waiting dialog, so the caller's thread blocks until
                // HttpUtils returns or throws.
                string response = HttpUtils.httpPost(url, body, terminalsn, sign, 30);

                Log4NetService.NotesToFile("应答报文：" + response);
                // A blank reply leaves Success false and Message empty, and IsWebException is not
                // set.
                if (!string.IsNullOrWhiteSpace(response))
                {
                    JObject JO_2 = (JObject)JsonConvert.DeserializeObject(response);
                    rs.ResultCode = JO_2["code"].ToString();
                    if ("Success".Equals(rs.ResultCode))
                    {
                        JObject JO_3 = (JObject)JsonConvert.DeserializeObject(JO_2["result"].ToString());
                        rs.ResultCode = JO_3["biz_response"].ToString();
                        //成功：退款成功  退款中
                        if ("Success".Equals(rs.ResultCode) || "Goingrefund".Equals(rs.ResultCode))
                        {
                            rs.Success = true;
                            JObject JO_4 = (JObject)JsonConvert.DeserializeObject(JO_3["data"].ToString());
                            rs.Message = "退款成功或退款中";
                            rs.PaymentNo = JO_4["sn"].ToString();
                            rs.OrderNo = JO_4["order_sn"].ToString();
                            // payway and refund_ordersn are read unconditionally from data, so a
                            // reply without them throws into the catch below.
                            rs.PayWay = JO_4["payway"].ToString();
                            rs.RefundOrderNo = JO_4["refund_ordersn"].ToString();
                        }
                        else
                        {
                            rs.ErrorCode = JO_3["error_code"].ToString();
                            rs.Message = JO_3["error_message"].ToString();
                        }
                    }
                    else
                    {
                        rs.ErrorCode = JO_2["error_code"].ToString();
                        rs.Message = JO_2["error_message"].ToString();
                    }
                }

            }
            catch (Exception ex)
            {
                // A single catch handles everything, network errors included; Refund never sets
                // IsWebException.
                rs.Message = ex.Message;
                Log4NetService.NotesToFile("网络异常等出错情况：" + ex.ToString());
            }
            return rs;
        }

        /// <summary>
        /// 查询入口
        /// </summary>
        /// <param name="sn"></param>
        /// <param name="client_sn"></param>
        /// <returns></returns>
        public static Models.PayModels.PaymentResult Query(string sn, string client_sn)
        {
            // No terminal check here: blank values still go into the body and the signature.
            string terminalsn = GetTerminalSN();
            string terminalkey = GetTerminalKey();
            //收钱吧侧的操作员
            string userCode = CommBusiness.GetLoginUserCode();
            StringBuilder builder = new StringBuilder();
            builder.Append("{");
            builder.Append("\"terminal_sn\":" + JsonString(terminalsn) + ",");
            // sn takes precedence, and only one identifier is sent. With sn blank and client_sn
            // "A100SEP1405091234", the body carries terminal_sn and that client_sn only.
            if (!string.IsNullOrWhiteSpace(sn))
            {
                builder.Append("\"sn\":" + JsonString(sn));
            }
            else
            {
                builder.Append("\"client_sn\":" + JsonString(client_sn));
            }
            builder.Append("}");

            string body = builder.ToString();

            //签名验证
            string sign = EncryptionUtils.Md5(body + terminalkey);

            // The result object is created only after the body and signature are built; both are
            // independent of it.
            PaymentResult rs = new PaymentResult();
            rs.Success = false;
            rs.Message = "";

            string url = Constants.ShouQianBa_URI + "query";

            try
            {
                Log4NetService.NotesToFile("请求地址：" + url + "--请求参数：" + body + "END");

                string response = HttpUtils.httpPost(url, body, terminalsn, sign, 30);

                Log4NetService.NotesToFile("应答报文：" + response);
                if (!string.IsNullOrWhiteSpace(response))
                {
                    JObject JO_2 = (JObject)JsonConvert.DeserializeObject(response);
                    rs.ResultCode = JO_2["code"].ToString();
                    if ("Success".Equals(rs.ResultCode))
                    {
                        JObject JO_3 = (JObject)JsonConvert.DeserializeObject(JO_2["result"].ToString());
                        rs.ResultCode = JO_3["biz_response"].ToString();
                        // Success here reflects only biz_response, meaning the query worked; the
                        // order's own state is reported in Status and OrderStatus.
                        if ("Success".Equals(rs.ResultCode))
                        {
                            rs.Success = true;
                            JObject JO_4 = (JObject)JsonConvert.DeserializeObject(JO_3["data"].ToString());
                            rs.OrderNo = JO_4["order_sn"].ToString();
                            rs.Status = JO_4["status"].ToString();
                            rs.OrderStatus = JO_4["order_status"].ToString();
                            rs.ClientSN = JO_4["client_sn"].ToString();
                            // result_code and error_message are optional on success and are copied
                            // only when non-blank.
                            if (JO_3["result_code"] != null && !string.IsNullOrWhiteSpace(JO_3["result_code"].ToString()))
                            {
                                rs.ErrorCode = JO_3["result_code"].ToString();
                            }
                            if (JO_3["error_message"] != null && !string.IsNullOrWhiteSpace(JO_3["error_message"].ToString()))
                            {
                                rs.Message = JO_3["error_message"].ToString();
                            }
                        }
                        else//依靠biz_response判断请求结果
                        {
                            // On failure ErrorCode comes from result_code, whereas Pay and Refund
                            // read error_code at this level.
                            rs.ErrorCode = JO_3["result_code"].ToString();
                            rs.Message = JO_3["error_message"].ToString();
                        }
                    }
                    else
                    {
                        rs.ErrorCode = JO_2["error_code"].ToString();
                        rs.Message = JO_2["error_message"].ToString();
                    }
                }

            }
            catch (Exception ex)
            {
                rs.Message = ex.Message;
                Log4NetService.NotesToFile("网络异常等出错情况：" + ex.ToString());
            }

            return rs;
        }

        /// <summary>
        /// 撤销
        /// </summary>
        /// <param name="sn"></param>
        /// <param name="client_sn"></param>
        /// <returns></returns>
        public static Models.PayModels.PaymentResult Cancel(string sn, string client_sn)
        {
            // Picks its identifier the same way as Query: sn if non-blank, otherwise client_sn,
            // which may be empty.
            string terminalsn = GetTerminalSN();
            string terminalkey = GetTerminalKey();
            //收钱吧侧的操作员
            string userCode = CommBusiness.GetLoginUserCode();
            StringBuilder builder = new StringBuilder();
            builder.Append("{");
            builder.Append("\"terminal_sn\":" + JsonString(terminalsn) + ",");
            if (!string.IsNullOrWhiteSpace(sn))
            {
                builder.Append("\"sn\":" + JsonString(sn));
            }
            else
            {
                builder.Append("\"client_sn\":" + JsonString(client_sn));
            }
            builder.Append("}");

            string body = builder.ToString();

            //签名验证
            string sign = EncryptionUtils.Md5(body + terminalkey);

            PaymentResult rs = new PaymentResult();
            rs.Success = false;
            rs.Message = "";

            string url = Constants.ShouQianBa_URI + "cancel";

            try
            {
                Log4NetService.NotesToFile( "请求地址：" + url + "--请求参数：" + body + "END");

                // Posts directly with a 30 passed as timeout, with no waiting dialog.
                string response = HttpUtils.httpPost(url, body, terminalsn, sign, 30);

                Log4NetService.NotesToFile("应答报文：" + response);
                if (!string.IsNullOrWhiteSpace(response))
                {
                    JObject JO_2 = (JObject)JsonConvert.DeserializeObject(response);
                    rs.ResultCode = JO_2["code"].ToString();
                    if ("Success".Equals(rs.ResultCode))
                    {
                        JObject JO_3 = (JObject)JsonConvert.DeserializeObject(JO_2["result"].ToString());
                        rs.ResultCode = JO_3["biz_response"].ToString();
                        // This is a substring test, so any biz_response containing "Success"
                        // counts, not only an exact match.
                        if (rs.ResultCode.Contains("Success"))//成功：Success
                        {
                            rs.Success = true;
                            JObject JO_4 = (JObject)JsonConvert.DeserializeObject(JO_3["data"].ToString());
                            rs.Message = "撤销成功";
                            rs.OrderNo = JO_4["order_sn"].ToString();
                            rs.OrderStatus = JO_4["order_status"].ToString();
                        }
                        else
                        {
                            // The failure branch reads result_code, as Query does.
                            rs.ErrorCode = JO_3["result_code"].ToString();
                            rs.Message = JO_3["error_message"].ToString();
                        }
                    }
                    else
                    {
                        rs.ErrorCode = JO_2["error_code"].ToString();
                        rs.Message = JO_2["error_message"].ToString();
                    }
                }

            }
            catch (Exception ex)
            {
                rs.Message = ex.Message;
                Log4NetService.NotesToFile("网络异常等出错情况：" + ex.ToString());
            }

            return rs;
        }

        /// <summary>
        /// 动态码预下单接口，下预下单接口是集合了原来的 /Pay/ 和 ScanQrcodePay 两个收款的主接口，该接口通过前端传入解析动态码取回 payway 和动态码，然后不需要商户传入 dynamic_id 进行收款，动态码交易需要调用查询交易接口查询是否交易成功。
        /// </summary>
        /// <param name="client_sn"></param>
        /// <param name="total_amount"></param>
        /// <param name="subject"></param>
        /// <param name="payway"></param>
        /// <returns></returns>
        public static Models.PayModels.PaymentResult Precreate(string client_sn, string total_amount,string subject, string payway)
        {
            // Unlike Pay, no dynamic_id is sent; the reply carries a qr_code for the customer to
            // scan instead.
            string url = Constants.ShouQianBa_URI + "precreate";

            string terminalsn = GetTerminalSN();
            string terminalkey = GetTerminalKey();
            string userCode = CommBusiness.GetLoginUserCode();
            PaymentResult rs = new PaymentResult();
            rs.Success = false;
            rs.Message = "";
            // Same terminal guard as Pay and Refund, with a literal message.
            if (string.IsNullOrWhiteSpace(terminalsn) || string.IsNullOrWhiteSpace(terminalkey))
            {
                rs.Message = "收钱吧支付的终端参数未维护！";
                return rs;
            }

            if (string.IsNullOrEmpty(subject))
            {
                subject = ConstantMessages.OrderPayName;
            }
		
		//客户端生成的订单号，如果有一样的则会被拒绝
            string clientSN = client_sn + "SEP" + DateTime.Now.ToString("HHmmssffff");
            // The client number is built with the same time-suffix scheme as Pay, but it is
            // neither stored in clientSNCheck nor set as ClientSNCheck.
            StringBuilder builder = new StringBuilder();
            builder.Append("{");
            builder.Append("\"terminal_sn\":" + JsonString(terminalsn) + ",");
            builder.Append("\"client_sn\":" + JsonString(clientSN) + ",");
            builder.Append("\"total_amount\":" + JsonString(total_amount) + ",");
            builder.Append("\"subject\":" + JsonString(subject) + ",");
            builder.Append("\"operator\":" + JsonString(userCode) + ",");
            builder.Append("\"payway\":" + JsonString(payway));
            builder.Append("}");

            string body = builder.ToString();

            //签名验证
            string sign = EncryptionUtils.Md5(body + terminalkey);
            try
            {
                Log4NetService.NotesToFile("请求地址：" + url + "--请求参数：" + body + "END");

                // Posts directly with no waiting dialog.
                string response = HttpUtils.httpPost(url, body, terminalsn, sign, 30);
                Log4NetService.NotesToFile("应答报文：" + response);
                if (!string.IsNullOrWhiteSpace(response))
                {
                    JObject JO_2 = (JObject)JsonConvert.DeserializeObject(response);
                    rs.ResultCode = JO_2["code"].ToString();
                    if ("Success".Equals(rs.ResultCode))
                    {
                        JObject JO_3 = (JObject)JsonConvert.DeserializeObject(JO_2["result"].ToString());
                        rs.ResultCode = JO_3["biz_response"].ToString();
                        // Uses the same substring test as Cancel.
                        if (rs.ResultCode.Contains("Success"))//成功：Success
                        {
                            rs.Success = true;
                            JObject JO_4 = (JObject)JsonConvert.DeserializeObject(JO_3["data"].ToString());
                            rs.Message = ConstantMessages.OrderCodeReady;
                            rs.PaymentNo = JO_4["sn"].ToString();
                            rs.OrderNo = JO_4["order_sn"].ToString();
                            rs.OrderStatus = JO_4["order_status"].ToString();
                            // qr_code and payway_name are read unconditionally; PayWay receives
                            // the display name, not the payway code sent.
                            rs.QrCode = JO_4["qr_code"].ToString();
                            rs.PayWay = JO_4["payway_name"].ToString();
                            rs.ClientSN = JO_4["client_sn"].ToString();

                       
                        }
                        else
                        {
                            rs.ErrorCode = JO_3["result_code"].ToString();
                            rs.Message = JO_3["error_message"].ToString();
                        }
                    }
                    else
                    {
                        rs.ErrorCode = JO_2["error_code"].ToString();
                        rs.Message = JO_2["error_message"].ToString();
                    }
                }
                // A normal finish returns from inside the try, so the final return is reached only
                // after the catch.
                return rs;
            }
            catch (Exception ex)
            {
                // The type test flags network failures while a single catch block still handles
                // every exception.
                rs.IsWebException = ex is WebException;
                rs.Message = ex.Message;
                Log4NetService.NotesToFile("网络异常等出错情况：" + ex.ToString());
            }
            return rs;
        }

        /// <summary>
        /// 获取客户端的订单号
        /// </summary>
        /// <returns></returns>
        public static string GetClientSNNew()
        {
            // Returns the number from the most recent Pay that passed the terminal check. It is
            // null before any such Pay, and Precreate does not change it.
            return clientSNCheck;
        }

        /// <summary>
        /// 生成带引号并转义的JSON字符串值
        /// </summary>
        private static string JsonString(string value)
        {
            // Null becomes an empty string, and the value is quoted and escaped; for example, a"b
            // becomes "a\"b" with its surrounding quotes.
            return JsonConvert.ToString(value ?? string.Empty);
        }

        /// <summary>
        /// 显示请求中的动态提示
        /// </summary>
        /// <param name="url"></param>
        /// <param name="body"></param>
        /// <param name="sn"></param>
        /// <param name="sign"></param>
        /// <param name="loadingtext"></param>
        /// <returns></returns>
        public static string HttpRequestLoading(string url, string body, string sn, string sign, string loadingtext = "", int timeout = 0)
        {
            // Both locals are captured by the worker delegate, written on the worker thread and
            // read by the calling thread below.
            string responseData = null;
            Exception exception = null;

            //提示进行中的情况，异步执行http请求，请求结束后关闭
            if (string.IsNullOrWhiteSpace(loadingtext))
            {
                // An empty loadingtext falls back to a shared default message.
                loadingtext = ConstantMessages.QBLoadingWarningMsg;
            }
            BusLoadingWait busloading = new BusLoadingWait(loadingtext);
            // The worker runs the post and stores either the reply or the exception instead of
            // letting the exception escape on the worker thread.
            busloading.BWAsyn.DoWork += delegate (object s, DoWorkEventArgs e)
            {
                try
                {
                    responseData = HttpUtils.httpPost(url, body, sn, sign, timeout);
                }
                catch(Exception ex)
                {
                    exception = ex;
                }
                 
            };
            // Starts the worker; the calling thread continues immediately to the wait below.
            busloading.RunBWAsyn();
            // Polls for up to 500 ms. A reply arriving in that time returns without any dialog
            // being shown.
            TimeOutService timeOutSerivce = new TimeOutService(500);//响应时间500ms
            // The loop exits early only on a reply. A failure leaves responseData null, so the
            // full 500 ms passes before the exception is rethrown.
            while (!timeOutSerivce.isTimeOutByMilliseconds())
            {
                if(responseData!= null)
                {
                    break;
                }
            }
            if(exception!=null)
            {
                // Rethrows the worker's failure on the caller's thread, so Pay's catch blocks see
                // network errors.
                throw exception;
            }
            if (responseData == null)
            {
                // ShowDialog blocks until the dialog closes. A false result returns an empty
                // string, and a true or null result falls through.
                bool? busloadingClose = busloading.ShowDialog();
                if( busloadingClose == false)
                {
                    return "";
                }
            }
            // Checked again because the worker may have failed while the dialog was open.
            if (exception != null)
            {
                throw exception;
            }

            // This can be null when the dialog closes with a non-false result before a reply
            // arrives; Pay's blank check covers both null and empty.
            return responseData;
        }
    }
}
