// 秒啦付收银台支付相关业务

using ComBusinessLayer.WebApiBusiness;
using Models.DtoModels;
using Models.PayModels;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SeviceLayer;
using SeviceLayer.ServiceHelper;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net;
using System.Text;

namespace ComBusinessLayer.BaseBusiness
{
    /// <summary>
    /// Charges, queries and refunds barcode payments by posting JSON to the payment service's
    /// sdk/barcode, sdk/query and sdk/refund endpoints. The terminal number and key come from store
    /// settings, are cached in static fields, and are sent in every request body. Each public call
    /// builds a PaymentResult that starts with Success false and fills in codes and messages from
    /// the reply's status fields. Pay records the client order number it generates in a shared
    /// static field, which GetClientSNNew returns. Every request and raw reply is written to the
    /// log.
    /// </summary>
    public class LANVOVEXPayBusiness
    {
        /// <summary>
        /// Lazily cached copies of the store's terminal number and key, shared by all callers. Once
        /// a non-blank value is read it is kept for the life of the process.
        /// </summary>
        private static string T_Terminaltn;
        private static string T_Terminalkey;
        /// <summary>
        /// Holds the client order number of the most recent Pay call, whichever caller made it, so
        /// that GetClientSNNew can return it.
        /// </summary>
        private static string ClientSN;
        /// <summary> 获取终端机号
        /// </summary>
        /// <returns></returns>
        public static string GetTerminalSN()
        {
            // Blank or whitespace counts as unset, so the settings are read again on each call
            // until they hold a value.
            if (string.IsNullOrWhiteSpace(T_Terminaltn))
            {
                T_Terminaltn = CommBusiness.systemParam.StoreInfo.terminalsn;
            }
            return T_Terminaltn;
        }

        /// <summary> 获取终端机密钥
        /// </summary>
        /// <returns></returns>
        public static string GetTerminalKey()
        {
            if (string.IsNullOrWhiteSpace(T_Terminalkey))
            {
                T_Terminalkey = CommBusiness.systemParam.StoreInfo.terminalkey;
            }
            return T_Terminalkey;
        }

        /// <summary> 支付
        /// </summary>
        /// <param name="client_sn"></param>      
        /// <param name="total_amount"></param>
        /// <param name="dynamic_id">扫码枪返回结果</param>
        /// <param name="detailList">订单明细集合</param>  
        /// <returns></returns>
        public static PaymentResult Pay(string client_sn, string total_amount, string dynamic_id, ObservableCollection<t_sale_detail_tmpDto> detailList)
        {
            var terminal_sn = GetTerminalSN();
            var key = GetTerminalKey();
            var op_user = CommBusiness.GetLoginUserCode();

            var paymentResult = new PaymentResult();
            paymentResult.Success = false;
            paymentResult.Message = "";

            // Without a terminal number and key no request is sent, and the caller gets the
            // not-configured message with Success false.
            if (string.IsNullOrWhiteSpace(terminal_sn) || string.IsNullOrWhiteSpace(key))
            {
                paymentResult.Message = ConstantMessages.LANVOVEXPayNoConfig;
                return paymentResult;
            }

            string goods_detail = "";
            List<Dictionary<object, object>> list = new List<Dictionary<object, object>>();
            // A null or empty detail list leaves goods_detail as an empty string rather than an
            // empty JSON array.
            if (detailList != null && detailList.Count() > 0)
            {
                foreach (var item in detailList)
                {
                    Dictionary<object, object> mp = new Dictionary<object, object>();
                    // Trim is called directly, so a null product code or name throws here, outside
                    // the try block, and the exception reaches the caller.
                    mp.Add("goods_id", item.productcode.Trim());
                    mp.Add("goods_name", item.productname.Trim());
                    mp.Add("quantity", item.qty);
                    // The unit price is rounded to two places and sent in whole cents. For
                    // example, 12.5 becomes 12.50 × 100 = 1250, and the int cast drops any
                    // remaining fraction.
                    mp.Add("price", (int)(Math.Round(item.rrprice, 2) * 100));
                    list.Add(mp);
                }
                // The items are serialized to a JSON string that is then nested as a string value
                // inside the outer request, not as an array.
                goods_detail = JsonConvert.SerializeObject(list);
            }

            // The time of day is appended to the caller's order number so repeated attempts get
            // distinct numbers. For example, "S001" at local time 14:05:09 becomes
            // "S001UTC14:05:09".
            var _clientSN = client_sn + "UTC" + DateTime.Now.TimeOfDay.ToString("hh\\:mm\\:ss");
            // This is stored before the request is sent, so GetClientSNNew returns this number
            // even if the payment fails.
            ClientSN = _clientSN;

            var dictionary = new Dictionary<object, object>();
            dictionary.Add("terminal_sn", terminal_sn);
            dictionary.Add("key", key);
            dictionary.Add("client_sn", _clientSN);
            // The amount must be an integer string in the service's smallest unit, such as "1250".
            // A non-numeric value throws before the try block.
            dictionary.Add("total_amount", Convert.ToInt32(total_amount));
            dictionary.Add("dynamic_id", dynamic_id);
            dictionary.Add("op_user", op_user);
            dictionary.Add("goods_detail", goods_detail);

            var uri= Constants.LANVOVEXPay_URI + "sdk/barcode";
            string json = JsonConvert.SerializeObject(dictionary);
            var sign = EncryptionUtils.Md5(json);

            try
            {
                Log4NetService.NotesToFile(string.Format("秒啦付请求:请求地址:{0},终端机号:{1},商户订单号:{2},总金额:{3}", uri, terminal_sn, _clientSN, total_amount));

                // This is a synchronous POST with a timeout argument of 30, which blocks the
                // checkout until the service replies or the call fails.
                var result = HttpUtils.httpPost(uri, json, "", "", 30);

                Log4NetService.NotesToFile(string.Format("秒啦付请求返回:{0}", result));
                if (!string.IsNullOrWhiteSpace(result))
                {
                    JObject jmResult = (JObject)JsonConvert.DeserializeObject(result);
                    // The top-level status is kept as ResultCode whatever its value, so callers
                    // can inspect it on failure too.
                    paymentResult.ResultCode = jmResult["status"].ToString();

                    if ("0".Equals(paymentResult.ResultCode))
                    {
                        // The data and payment_result values are re-parsed from their string form.
                        // A missing field makes the indexer return null and the ToString call
                        // throw, which the general catch reports as IsException.
                        JObject data = (JObject)JsonConvert.DeserializeObject(jmResult["data"].ToString());
                        paymentResult.Success = true;
                        JObject payResult = (JObject)JsonConvert.DeserializeObject(data["payment_result"].ToString());
                        paymentResult.Message = ConstantMessages.PaySuccessfully;
                        paymentResult.PaymentNo = payResult["payment_no"].ToString();
                        paymentResult.OrderNo = payResult["order_no"].ToString();
                        paymentResult.ClientSN = _clientSN;
                    }
                    else
                    {
                        // For a non-zero status the same code is copied to ErrorCode, and the
                        // service's msg becomes the message shown.
                        paymentResult.ErrorCode = jmResult["status"].ToString();
                        paymentResult.Message = jmResult["msg"].ToString();
                    }
                }
                else
                {
                    // An empty reply is treated like a network failure, so the caller can query
                    // the payment later instead of assuming it was declined.
                    paymentResult.IsWebException = true;
                }
            }
            catch (WebException ex)
            {
                paymentResult.IsWebException = true;
                paymentResult.Message = ex.Message;
                // This matches the localized text of the .NET connection-failure message. It
                // separates "server unreachable" from other web errors, such as a timeout after
                // the request may have reached the server.
                if (paymentResult.Message.Contains("无法连接到远程服务器"))
                {
                    paymentResult.IsConnectServerFail = true;
                }
                Log4NetService.NotesToFile(ex.Status.ToString() + "@@" + ex.ToString());

            }
            catch (Exception ex)
            {
                // Parsing errors land here, including replies that are not JSON or lack expected
                // fields. The payment may still have succeeded on the service side.
                paymentResult.IsException = true;
                paymentResult.Message = ex.Message;

                Log4NetService.NotesToFile("秒啦付请求异常," + ex.ToString());
            }

            // ClientSNCheck is set on every path out of the try, including failures, while
            // ClientSN is only set on success.
            paymentResult.ClientSNCheck = _clientSN;
            return paymentResult;
        }

        /// <summary> 查询
        /// </summary>
        /// <param name="sn">秒啦付侧唯一单号</param>
        /// <param name="client_sn">客户订单号</param>
        /// <returns></returns>
        public static PaymentResult Query(string sn, string client_sn)
        {
            var terminal_sn = GetTerminalSN();
            var key = GetTerminalKey();
            var op_user = CommBusiness.GetLoginUserCode();

            // The body is built by hand, so sn, client_sn and the key are inserted without JSON
            // escaping and must not contain quotes or backslashes.
            StringBuilder sb = new StringBuilder();
            sb.Append("{");
            sb.Append("\"terminal_sn\":\"" + terminal_sn + "\"");
            sb.Append(",\"key\":\"" + key + "\"");
            // The service's own number sn takes precedence. client_sn is sent only when sn is
            // blank, never both.
            if (!string.IsNullOrWhiteSpace(sn))
            {
                sb.Append(",\"sn\":\"" + sn + "\"");
            }
            else
            {
                sb.Append(",\"client_sn\":\"" + client_sn + "\"");
            }

            sb.Append("}");

            string json = sb.ToString();
            var sign = EncryptionUtils.Md5(json + key);

            PaymentResult paymentResult = new PaymentResult();
            paymentResult.Success = false;
            paymentResult.Message = "";

            var uri= Constants.LANVOVEXPay_URI + "sdk/query";
            try
            {
                Log4NetService.NotesToFile(string.Format("秒啦付请求:{0},{1},{2}", uri, sn, client_sn));
                
                // Unlike Pay and Refund, Query has no configuration check, so a blank terminal
                // number or key is still posted.
                var result = HttpUtils.httpPost(uri, json, "", "", 30);
                Log4NetService.NotesToFile(string.Format("秒啦付请求返回:{0}", result));
                // A blank reply leaves Success false with an empty Message and sets no
                // web-exception flag.
                if (!string.IsNullOrWhiteSpace(result))
                {
                    JObject jmResult = (JObject)JsonConvert.DeserializeObject(result);
                    paymentResult.ResultCode = jmResult["status"].ToString();

                    if ("0".Equals(paymentResult.ResultCode))
                    {
                        JObject data = (JObject)JsonConvert.DeserializeObject(jmResult["data"].ToString());
                        // ResultCode is overwritten with the inner data status, so on success it
                        // holds that code rather than the outer "0".
                        paymentResult.ResultCode = data["status"].ToString();
                        // Both inner codes count as success. Other codes fall through with the
                        // inner status and msg as the error.
                        if ("000000".Equals(paymentResult.ResultCode) || "200000".Equals(paymentResult.ResultCode))
                        {
                            paymentResult.Success = true;
                            JObject queryResult = (JObject)JsonConvert.DeserializeObject(data["query_result"].ToString());
                            paymentResult.OrderNo = queryResult["order_no"].ToString();
                            // Status, order_status and client_sn are copied only when present and
                            // non-blank, so existing values are not replaced with empty ones.
                            // order_no and payment_no are read unconditionally.
                            if (queryResult["status"] != null && !string.IsNullOrWhiteSpace(queryResult["status"].ToString()))
                            {
                                paymentResult.Status = queryResult["status"].ToString();
                            }
                            if (queryResult["order_status"] != null && !string.IsNullOrWhiteSpace(queryResult["order_status"].ToString()))
                            {
                                paymentResult.OrderStatus = queryResult["order_status"].ToString();
                            }
                            if (queryResult["client_sn"] != null && !string.IsNullOrWhiteSpace(queryResult["client_sn"].ToString()))
                            {
                                paymentResult.ClientSN = queryResult["client_sn"].ToString();
                            }
                            paymentResult.PaymentNo = queryResult["payment_no"].ToString();
                            // On success, detail and channel_msg reuse ErrorCode and Message to
                            // carry extra information from the service.
                            if (data["detail"] != null && !string.IsNullOrWhiteSpace(data["detail"].ToString()))
                            {
                                paymentResult.ErrorCode = data["detail"].ToString();
                            }
                            if (data["channel_msg"] != null && !string.IsNullOrWhiteSpace(data["channel_msg"].ToString()))
                            {
                                paymentResult.Message = data["channel_msg"].ToString();
                            }
                        }
                        else
                        {
                            paymentResult.ErrorCode = data["status"].ToString();
                            paymentResult.Message = data["msg"].ToString();
                        }
                    }
                    else
                    {
                        paymentResult.ErrorCode = jmResult["status"].ToString();
                        paymentResult.Message = jmResult["msg"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception flags mark the outcome as unknown rather than unpaid.
                paymentResult.IsException = true;
                paymentResult.IsWebException = ex is WebException;
                paymentResult.Message = ex.Message;
                Log4NetService.NotesToFile("秒啦付请求异常," + ex.ToString());
            }

            return paymentResult;
        }

        /// <summary> 退款
        /// </summary>
        /// <param name="sn">秒啦付侧唯一单号</param>
        /// <param name="total_amount"></param>
        /// <param name="payway">1 微信支付 2 支付宝 16 银联支付</param>
        /// <param name="original_total_fee"></param>
        /// <returns></returns>
        public static PaymentResult Refund(string sn, string total_amount, int payway, string original_total_fee)
        {
            var terminal_sn = GetTerminalSN();
            var key = GetTerminalKey();
            var op_user = CommBusiness.GetLoginUserCode();

            PaymentResult paymentResult = new PaymentResult();
            paymentResult.Success = false;
            paymentResult.Message = "";

            if (string.IsNullOrWhiteSpace(terminal_sn) || string.IsNullOrWhiteSpace(key))
            {
                paymentResult.Message = ConstantMessages.LANVOVEXPayNoConfig;
                return paymentResult;
            }

            // A new refund id is generated on every call, so retrying the same refund sends a
            // different mer_refund_id.
            var mer_refund_id = GetMerchantRefundId();
            StringBuilder sb = new StringBuilder();
            sb.Append("{");
            sb.Append("\"terminal_sn\":\"" + terminal_sn + "\"");
            sb.Append(",\"key\":\"" + key + "\"");
            sb.Append(",\"sn\":\"" + sn + "\"");
            sb.Append(",\"mer_refund_id\":\"" + mer_refund_id + "\"");
            // Amounts and payway are sent as JSON strings, whereas Pay sends total_amount as a
            // number.
            sb.Append(",\"total_amount\":\"" + total_amount + "\"");
            sb.Append(",\"original_total_fee\":\"" + original_total_fee + "\"");
            sb.Append(",\"payway\":\"" + payway.ToString() + "\"");
            sb.Append("}");

            string json = sb.ToString();
            var sign = EncryptionUtils.Md5(json + key);

            var uri = Constants.LANVOVEXPay_URI + "sdk/refund";
            try
            {
                Log4NetService.NotesToFile(string.Format("秒啦付请求:{0},{1},{2},{3},{4}",
                                                                                        uri,
                                                                                        sn,
                                                                                        mer_refund_id,
                                                                                        total_amount,
                                                                                        original_total_fee));
                var result = HttpUtils.httpPost(uri, json, "", "", 30);
                Log4NetService.NotesToFile(string.Format("秒啦付请求返回:{0}", result));
                if (!string.IsNullOrWhiteSpace(result))
                {
                    JObject jmResult = (JObject)JsonConvert.DeserializeObject(result);
                    paymentResult.ResultCode = jmResult["status"].ToString();
                    // Only the top-level status is checked. A "0" is reported as a completed
                    // refund without reading the data object.
                    if ("0".Equals(paymentResult.ResultCode))
                    {
                        paymentResult.Success = true;
                        paymentResult.Message = ConstantMessages.RefundSuccessfullyAndPayAccount;
                    }
                    else
                    {
                        paymentResult.ErrorCode = jmResult["status"].ToString();
                        paymentResult.Message = jmResult["msg"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure, including a network error, comes back with Success false and the
                // exception flags set, since the refund may already have been processed.
                paymentResult.IsException = true;
                paymentResult.IsWebException = ex is WebException;
                paymentResult.Message = ex.Message;
                Log4NetService.NotesToFile("秒啦付请求异常," + ex.ToString());
            }

            return paymentResult;
        }

        /// <summary>
        /// 获得客户订单号
        /// </summary>
        /// <returns></returns>
        public static string GetClientSNNew()
        {
            // This returns null until Pay has run in this process, and afterwards the number from
            // the latest Pay on any thread.
            return ClientSN;
        }

        /// <summary> 获取商户退款订单号
        /// </summary>
        /// <returns></returns>
        public static string GetMerchantRefundId()
        {
            // The id is the machine number, the local time as HHmmss and 12 random characters. For
            // example, machine "01" at 14:05:09 gives "01140509" followed by the random part.
            return CommBusiness.GetMachNo() + DateTime.Now.ToString("HHmmss") + CommBusiness.GetRandomString(12);
        }
    }
}
