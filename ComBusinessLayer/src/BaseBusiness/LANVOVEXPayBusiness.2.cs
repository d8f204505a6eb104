/*
 * Sends payment requests for a store terminal to an aggregated payment service over HTTP: it
 * charges a scanned customer code, looks up an order's state and refunds an order. Each public
 * call reads the terminal serial and key through static getters that cache them, builds a JSON
 * body, posts it to a path under Constants.LANVOVEXPay_URI, logs the request and the reply, and
 * maps the reply's err_code and data into a PaymentResult. Pay keeps the reference it generated in
 * static state, so a caller can pass it to Query when a payment's outcome is unclear. All state is
 * static and shared by every caller in the process.
 */
using AutoMapper;
using ComBusinessLayer.WebApiBusiness;
using Models.BaseModels;
using Models.DtoModels;
using Models.EntityModels;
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
    public class LANVOVEXPayBusiness
    {
        /// <summary>
        /// Cached terminal serial, filled on first read from the store settings and reused
        /// afterwards; if the store value is blank it is read again on the next call.
        /// </summary>
        private static string _terminalSN;
        /// <summary>
        /// Cached terminal key, kept the same way as the serial; Pay, Query and Refund all put it
        /// in the request body.
        /// </summary>
        private static string _terminalKey;
        /// <summary>
        /// Reference sent with the most recent Pay call, kept so that GetClientSNNew can return it
        /// later.
        /// </summary>
        private static string _lastClientSN;

        /// <summary>
        /// 获取门店终端号
        /// </summary>
        /// <returns></returns>
        public static string GetTerminalSN()
        {
            // Only a blank cache triggers a reload, so once a non-blank serial is held, later
            // changes to StoreInfo are not picked up.
            if (string.IsNullOrWhiteSpace(_terminalSN))
            {
                _terminalSN = CommBusiness.systemParam.StoreInfo.terminalsn;
            }
            return _terminalSN;
        }

        /// <summary>
        /// 获取门店终端秘钥
        /// </summary>
        /// <returns></returns>
        public static string GetTerminalKey()
        {
            if (string.IsNullOrWhiteSpace(_terminalKey))
            {
                _terminalKey = CommBusiness.systemParam.StoreInfo.terminalkey;
            }
            return _terminalKey;
        }

        /// <summary>
        /// 请求聚合支付
        /// </summary>
        /// <param name="client_sn"></param>送货方ID
        /// <param name="total_amount"></param>送货金额，单位(分)
        /// <param name="dynamic_id"></param>送货码
        /// <param name="detailList"></param>送货单明细
        /// <returns></returns>
        public static PaymentResult Pay(string client_sn, string total_amount, string dynamic_id, ObservableCollection<t_sale_detail_tmpDto> detailList)
        {
            // Pay, Query and Refund all fetch the serial, key and login user code in the same way,
            // but only Pay puts the user code into its request.
            string terminalsn = GetTerminalSN();
            string terminalkey = GetTerminalKey();
            string usercode = CommBusiness.GetLoginUserCode();

            // The result starts as a failure with an empty message, and each branch below fills in
            // only the fields that apply to it.
            PaymentResult result = new PaymentResult();
            result.Success = false;
            result.Message = "";

            // Without both a serial and a key there is nothing to authenticate with, so the method
            // returns at once and no reference is recorded.
            if (string.IsNullOrWhiteSpace(terminalsn) || string.IsNullOrWhiteSpace(terminalkey))
            {
                result.Message = ConstantMessages.CheckPaymentConfiguration;
                return result;
            }

            string goods_detail_string = "";
            List<Dictionary<object, object>> goods_details = new List<Dictionary<object, object>>();
            // With a null or empty detail list, goods_detail is sent as an empty string rather
            // than an empty JSON array.
            if (detailList != null && detailList.Count() > 0)
            {
                foreach (t_sale_detail_tmpDto detail in detailList)
                {
                    Dictionary<object, object> goods_detail_single = new Dictionary<object, object>();
                    goods_detail_single.Add("goods_id", detail.productcode.Trim());
                    goods_detail_single.Add("goods_name", detail.productname.Trim());
                    goods_detail_single.Add("quantity", detail.qty);
                    // Prices are sent as integer cents: an rrprice of 12.5 rounds to 12.5 and
                    // becomes 1250.
                    goods_detail_single.Add("price", (int)(Math.Round(detail.rrprice, 2) * 100));//单罐商品价格(分)
                    goods_details.Add(goods_detail_single);
                }
                // The goods list is serialised to a JSON string and then stored as a string value
                // inside the outer body, so it is nested text and not a nested array.
                goods_detail_string = JsonConvert.SerializeObject(goods_details);
            }
            // A time-of-day suffix gives each attempt its own reference: client_sn "A1" at
            // 14:05:09.123 becomes "A1-140509123".
            string sn = client_sn + "-" + DateTime.Now.TimeOfDay.ToString("hhmmssfff");
            // The reference is stored before the request is sent, so it can still be looked up if
            // the call fails or times out.
            _lastClientSN = sn;
            Dictionary<object, object> data = new Dictionary<object, object>();
            data.Add("sn", terminalsn);
            data.Add("key", terminalkey);
            data.Add("client_sn", sn);
            // total_amount must be a whole number of cents in string form; Convert.ToInt32 throws
            // here, before the try block, if it is not.
            data.Add("total_amount", Convert.ToInt32(total_amount));
            data.Add("dynamic_id", dynamic_id);
            data.Add("user_code", usercode);
            data.Add("goods_detail", goods_detail_string);

            string url = Constants.LANVOVEXPay_URI + "pay/bar";

            var strData = JsonConvert.SerializeObject(data);
            var sign = EncryptionUtils.Md5(strData);
            try
            {
                Log4NetService.NotesToFile("请求聚合POS支付,url=" + url + ",terminalsn=" + terminalsn + ",client_sn=" + sn + ",total_amount=" + total_amount);
                string json = WebApiBusiness.HttpUtils.httpPost(url, strData, "", "", 30);
                Log4NetService.NotesToFile("聚合POS支付响应编码:" + json);
                if (!string.IsNullOrWhiteSpace(json))
                {
                    JObject jsv = (JObject)JsonConvert.DeserializeObject(json);
                    result.ResultCode = jsv["err_code"].ToString();
                    // Success depends only on the outer err_code being "0"; any other code is
                    // copied into ErrorCode along with err_msg.
                    if ("0".Equals(result.ResultCode))
                    {
                        JObject jsvd = (JObject)JsonConvert.DeserializeObject(jsv["data"].ToString());
                        result.Success = true;
                        // Only the first details object is read, which gives the payment and order
                        // numbers for a single-item payment.
                        JObject jsvdd = (JObject)JsonConvert.DeserializeObject(jsvd["details"].ToString());//多罐店暂不处理
                        result.Message = ConstantMessages.PaySuccessfully;
                        result.PaymentNo = jsvdd["payment_no"].ToString();
                        result.OrderNo = jsvdd["order_no"].ToString();
                        result.ClientSN = sn;
                    }
                    else
                    {
                        result.ErrorCode = jsv["err_code"].ToString();
                        result.Message = jsv["err_msg"].ToString();
                    }
                }
                else
                {
                    // An empty reply is flagged like a network failure, because the payment
                    // outcome is unknown and has to be checked with Query.
                    result.IsWebException = true;
                }
            }
            catch (WebException e)
            {
                result.IsWebException = true;
                result.Message = e.Message;
                // A web failure whose message contains that text is further flagged as a failure
                // to reach the server.
                if (result.Message.Contains("远程"))
                {
                    result.IsConnectServerFail = true;
                }
                Log4NetService.NotesToFile("请求聚合POS支付:异常，状态码:" + e.Status.ToString() + ",内容:" + e.ToString());
            }
            catch (Exception e)
            {
                result.IsException = true;
                result.Message = e.Message;
                Log4NetService.NotesToFile("请求聚合POS支付:异常，内容" + e.ToString());
            }
            // ClientSNCheck is filled on every path after the configuration check, including
            // exceptions, so the caller can always query the order's state.
            result.ClientSNCheck = sn;//不管成功不成功都返回，因为需要验证订单状态
            return result;
        }

        /// <summary>
        /// 查询订单状态
        /// </summary>
        /// <param name="sn"></param>聚合支付返回的订单流水号order_no
        /// <param name="client_sn"></param>聚合支付返回的client_sn
        /// <returns></returns>
        public static PaymentResult Query(string sn, string client_sn)
        {
            string terminalsn = GetTerminalSN();
            string terminalkey = GetTerminalKey();
            string usercode = CommBusiness.GetLoginUserCode();

            // The body is built by hand as an outer object whose data field is itself an escaped
            // JSON string, e.g.
            // {"data":"{\"sn\":\"T\",\"key\":\"K\",\"order_no\":\"O\"}","sign":""}.
            StringBuilder sb = new StringBuilder();//待MD5加密处理的字符串
            sb.Append("{\"data\":\"{");
            sb.Append("\\\"sn\\\":\\\"" + terminalsn + "\\\",");
            sb.Append("\\\"key\\\":\\\"" + terminalkey + "\\\",");
            // The service's order number is used when given; otherwise the lookup falls back to
            // the client reference generated by Pay.
            if (!string.IsNullOrWhiteSpace(sn))
            {
                sb.Append("\\\"order_no\\\":\\\"" + sn + "\\\"}\",");
            }
            else
            {
                sb.Append("\\\"client_sn\\\":\\\"" + client_sn + "\\\"}\",");
            }
            sb.Append("\"sign\":\"\"}");

            string param = sb.ToString();
            EncryptionUtils.Md5(param + terminalkey);

            PaymentResult result = new PaymentResult();
            result.Success = false;
            result.Message = "";
            string url = Constants.LANVOVEXPay_URI + "pay/ordersn";

            try
            {
                Log4NetService.NotesToFile("查询支付信息,url=" + url + ",sn=" + sn + ",client_sn=" + client_sn);
                string json = WebApiBusiness.HttpUtils.httpPost(url, param, "", "", 30);

                Log4NetService.NotesToFile("查询支付信息响应编码:" + json);
                // An empty reply leaves Success false with an empty message, and, unlike in Pay,
                // no exception flag is set.
                if (!string.IsNullOrWhiteSpace(json))
                {
                    JObject jsv = (JObject)JsonConvert.DeserializeObject(json);
                    result.ResultCode = jsv["err_code"].ToString();
                    if ("0".Equals(result.ResultCode))
                    {
                        JObject jsvd = (JObject)JsonConvert.DeserializeObject(jsv["data"].ToString());
                        // ResultCode is replaced by the inner errCode, so a successful outer call
                        // can still end up as a failed result.
                        result.ResultCode = jsvd["errCode"].ToString();
                        // Only inner codes 1024 and 1025 count as a found payment; any other inner
                        // code is reported through ErrorCode and Message.
                        if ("1024".Equals(result.ResultCode) || "1025".Equals(result.ResultCode))//支付结果字段文档上没有对应支付状态字段
                        {
                            result.Success = true;
                            JObject jsvdd = (JObject)JsonConvert.DeserializeObject(jsvd["details"].ToString());
                            result.OrderNo = jsvdd["orderNo"].ToString();
                            // status, orderStatus and listClientSN are optional and copied only
                            // when present and non-blank, whereas orderNo and paymentNo are read
                            // without that check.
                            if (jsvdd["status"] != null && !string.IsNullOrWhiteSpace(jsvdd["status"].ToString()))
                            {
                                result.Status = jsvdd["status"].ToString();
                            }
                            if (jsvdd["orderStatus"] != null && !string.IsNullOrWhiteSpace(jsvdd["orderStatus"].ToString()))
                            {
                                result.OrderStatus = jsvdd["orderStatus"].ToString();
                            }
                            if (jsvdd["listClientSN"] != null && !string.IsNullOrWhiteSpace(jsvdd["listClientSN"].ToString()))
                            {
                                result.ClientSN = jsvdd["listClientSN"].ToString();
                            }
                            result.PaymentNo = jsvdd["paymentNo"].ToString();
                            if (jsvd["errCode"] != null && !string.IsNullOrWhiteSpace(jsvd["errCode"].ToString()))
                            {
                                result.ErrorCode = jsvd["errCode"].ToString();
                            }
                            if (jsvd["errMsg"] != null && !string.IsNullOrWhiteSpace(jsvd["errMsg"].ToString()))
                            {
                                result.Message = jsvd["errMsg"].ToString();
                            }
                        }
                        else
                        {
                            result.ErrorCode = jsvd["errCode"].ToString();
                            result.Message = jsvd["errMsg"].ToString();
                        }
                    }
                    else
                    {
                        result.ErrorCode = jsv["err_code"].ToString();
                        result.Message = jsv["err_msg"].ToString();
                    }
                }
            }
            catch (Exception e)
            {
                result.Message = e.Message;
                Log4NetService.NotesToFile("查询支付信息:异常，内容:" + e.ToString());
            }
            return result;
        }

        /// <summary>
        /// 撤销退货退款
        /// </summary>
        /// <param name="sn"></param>聚合支付返回的订单流水号order_no
        /// <param name="total_amount"></param>聚合支付返回的total_amount
        /// <param name="payway"></param>
        /// <param name="original_total_fee"></param>
        /// <returns></returns>
        public static PaymentResult Refund(string sn, string total_amount, int payway, string original_total_fee)
        {
            string terminalsn = GetTerminalSN();
            string terminalkey = GetTerminalKey();
            string usercode = CommBusiness.GetLoginUserCode();

            PaymentResult result = new PaymentResult();
            result.Success = false;
            result.Message = "";

            if (string.IsNullOrWhiteSpace(terminalsn) || string.IsNullOrWhiteSpace(terminalkey))
            {
                result.Message = ConstantMessages.CheckPaymentConfiguration;
                return result;
            }

            // A new refund id is generated on each call, so calling Refund twice sends two
            // separate refund requests.
            string merchantID = GetMerchantRefundId();

            // The body has the same nested form as in Query; every value, payway included, is sent
            // as a quoted string inside the data text.
            StringBuilder sb = new StringBuilder();//待MD5加密处理的字符串
            sb.Append("{\"data\":\"{");
            sb.Append("\\\"sn\\\":\\\"" + terminalsn + "\\\",");
            sb.Append("\\\"key\\\":\\\"" + terminalkey + "\\\",");
            sb.Append("\\\"original_order_no\\\":\\\"" + sn + "\\\",");
            sb.Append("\\\"merchant_refund_id\\\":\\\"" + merchantID + "\\\",");
            sb.Append("\\\"total_amount\\\":\\\"" + total_amount + "\\\",");
            sb.Append("\\\"original_total_fee\\\":\\\"" + original_total_fee + "\\\",");
            sb.Append("\\\"payway\\\":\\\"" + payway.ToString() + "\\\"}\",");
            sb.Append("\"sign\":\"\"}");

            string param = sb.ToString();
            string sign = EncryptionUtils.Md5(param + terminalkey);

            string url = Constants.LANVOVEXPay_URI + "pay/refund";
            try
            {
                Log4NetService.NotesToFile("撤销退货退款,url=" + url + ",sn=" + sn + ",merchant_refund_id=" + merchantID + ",total_amount=" + total_amount + ",original_total_fee=" + original_total_fee);
                string json = WebApiBusiness.HttpUtils.httpPost(url, param, "", "", 30);
                Log4NetService.NotesToFile("撤销退货退款响应编码:" + json);
                if (!string.IsNullOrWhiteSpace(json))
                {
                    JObject jsv = (JObject)JsonConvert.DeserializeObject(json);
                    result.ResultCode = jsv["err_code"].ToString();
                    // Refund success depends only on the outer err_code; the data part of the
                    // reply is not read.
                    if ("0".Equals(result.ResultCode))
                    {
                        result.Success = true;
                        result.Message = ConstantMessages.PayRefundSuccessfully;
                    }
                    else
                    {
                        result.ErrorCode = jsv["err_code"].ToString();
                        result.Message = jsv["err_msg"].ToString();
                    }
                }
            }
            catch (Exception e)
            {
                result.Message = e.Message;
                Log4NetService.NotesToFile("撤销退货退款:异常，内容:" + e.ToString());
            }
            return result;
        }

        /// <summary>
        /// 最后一次交易用于支付的client_sn，可用来查询订单状态
        /// </summary>
        /// <returns></returns>
        public static string GetClientSNNew()
        {
            // Returns null until Pay has got past its configuration check; after that it holds the
            // latest attempt's reference, whether or not that attempt succeeded.
            return _lastClientSN;
        }

        /// <summary>
        /// 获取订单退款编号
        /// </summary>
        /// <returns></returns>
        public static string GetMerchantRefundId()
        {
            // The id is the machine number, then a 12-digit timestamp down to the second, then 12
            // random characters, so two ids made in the same second differ only in the random
            // part.
            return CommBusiness.GetMachNo() + DateTime.Now.ToString("yyMMddHHmmss") + CommBusiness.GetRandomString(12);
        }
    }
}
