/*
 * Wraps a remote payment service's pay, query and refund calls for the terminal, each returning a
 * PaymentResult. Every call reads the terminal serial and key through the cached getters, builds a
 * request, posts it with HttpUtils.httpPost (30 passed as the last argument), logs the request and
 * the response, and maps the JSON reply into PaymentResult fields. Pay sends a JSON body with a
 * time-suffixed client serial and stores that serial in shared static state for GetClientSNNew.
 * Query and Refund send an ampersand-joined text body instead, and Refund draws a fresh refund id
 * from GetMerchantRefundId.
 */
using AutoMapper;
using ComBusinessLayer.BillBusiness;
using ComBusinessLayer.UtilityGo;
using ComBusinessLayer.WebApiBusiness;
using Models;
using Models.DtoModels;
using Models.EnumModels;
using Models.ParamModels;
using Models.PayModels;
using Models.ViewModels;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SeviceLayer;
using SeviceLayer.BComInterface;
using SeviceLayer.ServiceHelper;
using SeviceLayer.WPFService;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net;
using System.Speech.Synthesis;
using System.Text;
using System.Web;
using System.Windows;
using YuTooAiFoodPb;
namespace ComBusinessLayer.BaseBusiness
{
    /// <summary>
    /// 门莱云支付
    /// </summary>
    public class LANVOVEXPayBusiness
    {
        /// <summary>
        /// Static caches shared by every call in the process: once a non-blank value is read from
        /// the store settings it is reused, and a blank value is looked up again on the next call.
        /// </summary>
        private static string terminalsn;
        private static string terminalkey;
        /// <summary>
        /// Last client serial produced by Pay, overwritten on each call; null until Pay has run
        /// once.
        /// </summary>
        private static string clientSNnew;

        /// <summary>
        /// 获取设备SN
        /// </summary>
        public static string GetTerminalSN()
        {
            // Only a null, empty or whitespace cache triggers a reread, so a value changed in the
            // store settings after a non-blank first read is not picked up.
            if (string.IsNullOrWhiteSpace(terminalsn))
            {
                terminalsn = CommBusiness.systemParam.StoreInfo.terminalsn;
            }
            return terminalsn;
        }

        /// <summary>
        /// 获取设备key
        /// </summary>
        public static string GetTerminalKey()
        {
            if (string.IsNullOrWhiteSpace(terminalkey))
            {
                terminalkey = CommBusiness.systemParam.StoreInfo.terminalkey;
            }
            return terminalkey;
        }

        /// <summary>
        /// 支付
        /// </summary>
        public static PaymentResult Pay(string client_sn, string total_amount, string dynamic_id, ObservableCollection<t_sale_detail_tmpDto> detailList)
        {
            string terminalsn = GetTerminalSN();
            string terminalkey = GetTerminalKey();
            string operator_name = CommBusiness.GetLoginUserCode();

            PaymentResult paymentResult = new PaymentResult();
            paymentResult.Success = false;
            paymentResult.Message = "";
            // Missing credentials end the call before any request, with Success false and the
            // shared parameter-missing message.
            if (string.IsNullOrWhiteSpace(terminalsn) || string.IsNullOrWhiteSpace(terminalkey))
            {
                paymentResult.Message = ConstantMessages.PayParamIsNullMsg;
                return paymentResult;
            }


            #region  ver.2.0.0 传参格式改变
            string detail_list = "";
            List<Dictionary<object, object>> detailMapList = new List<Dictionary<object, object>>();

            // A null or empty detail list leaves detail_list as an empty string rather than an
            // empty JSON array.
            if (detailList != null && detailList.Count() > 0)
            {
                foreach (t_sale_detail_tmpDto item in detailList)
                {
                    Dictionary<object, object> detailMap = new Dictionary<object, object>();
                    detailMap.Add("productCode", item.productcode.Trim());
                    detailMap.Add("productName", item.productname.Trim());
                    detailMap.Add("qty", item.qty);
                    // Sends price in hundredths as an int: rrprice 12.5 becomes 1250, and the cast
                    // drops any fractional remainder left after rounding to two places.
                    detailMap.Add("price", (int)(Math.Round(item.rrprice, 2)*100));
                    detailMapList.Add(detailMap);
                }
                // The detail array is serialized to a string here and later placed inside the
                // outer map, so it travels as a JSON string value, not as a nested array.
                detail_list = JsonConvert.SerializeObject(detailMapList);
            }
            #endregion ver.2.0.0

            // Suffixes the caller's serial with the current time of day, e.g. client_sn "A100" at
            // 14:05:09 gives "A100-14:05:09"; two calls with the same client_sn within one second
            // produce the same value.
            string timestamp = client_sn + "-" + DateTime.Now.TimeOfDay.ToString(@"hh\:mm\:ss");
            // Stored before the request is sent, so GetClientSNNew returns this serial even when
            // the request later fails.
            clientSNnew = timestamp;
            Dictionary<object, object> map = new Dictionary<object, object>();
            map.Add("terminalsn", terminalsn);
            map.Add("terminalKey", terminalkey);
            map.Add("clientSN", timestamp); //流水号 不能重复
            // total_amount must be an integer string; this conversion runs outside the try block,
            // so a value such as "12.5" throws FormatException to the caller instead of being
            // turned into a failed result.
            map.Add("payAmt", Convert.ToInt32(total_amount));
            map.Add("dynamicId", dynamic_id);
            map.Add("operatorName", operator_name);
            map.Add("detail_list", detail_list);
            string url = Constants.LANVOVEXPay_URI + "order/pay";
            string mapStr = JsonConvert.SerializeObject(map);
            string md5SignStr = EncryptionUtils.Md5(mapStr);

            try
            {
                //写日志
                Log4NetService.NotesToFile("门莱云支付接口请求参数:url=" + url + ",terminalsn=" + terminalsn + ",client_sn=" + timestamp + ",total_amount=" + total_amount);


                //发送请求
                string ret = HttpUtils.httpPost(url, mapStr, "", "", 30);
                //写日志
                Log4NetService.NotesToFile("门莱云支付接口请求response=" + ret);

                // A blank response body is treated like a network failure: IsWebException is set
                // while Message stays empty.
                if (!string.IsNullOrWhiteSpace(ret))
                {
                    //解析返回结果
                    JObject json = (JObject)JsonConvert.DeserializeObject(ret);

                    // A reply missing "result", "data", "resultMap" or the other fields read below
                    // throws here or further down and is reported through the general catch with
                    // IsException.
                    paymentResult.ResultCode = json["result"].ToString();
                    // Only result "10" counts as success; any other value copies error_code and
                    // message from the top level of the reply.
                    if ("10".Equals(paymentResult.ResultCode))
                    {
                        //处理成功
                        JObject dataMap = (JObject)JsonConvert.DeserializeObject(json["data"].ToString());
                        paymentResult.Success = true;

                        // resultMap sits inside data, so the success path parses three levels:
                        // reply, then data, then resultMap, where paymentNo and orderNo are read.
                        JObject resultMap = (JObject)JsonConvert.DeserializeObject(dataMap["resultMap"].ToString());
                        paymentResult.Message = ConstantMessages.PaySuccessfully;
                        paymentResult.PaymentNo = resultMap["paymentNo"].ToString();
                        paymentResult.OrderNo = resultMap["orderNo"].ToString();
                        paymentResult.ClientSN = timestamp;

                    }
                    else
                    {
                        //处理失败
                        paymentResult.ErrorCode = json["error_code"].ToString();
                        paymentResult.Message = json["message"].ToString();
                    }
                }
                else
                {
                    paymentResult.IsWebException = true;
                }


            }
            catch (WebException webEx)
            {
                //支付请求返回异常
                paymentResult.IsWebException = true;
                paymentResult.Message = webEx.Message;


                // Connection failure is detected from the exception's message text, so it is
                // flagged only when that exact phrase appears in the message.
                if (paymentResult.Message.Contains("无法连接到远程服务器"))
                {
                    //连接服务器异常 = true
                    paymentResult.IsConnectServerFail = true;
                }

                string tip = "请求异常!原因:"
                    + webEx.Status.ToString()
                    + ",详细信息:"
                    + webEx.ToString();
                Log4NetService.NotesToFile(tip);
            }
            catch (Exception ex)
            {
                // Also covers JSON parsing and missing-field errors from the try block, not just
                // transport errors.
                paymentResult.IsException = true;
                paymentResult.Message = ex.Message;
                Log4NetService.NotesToFile(ex.ToString());
            }

            // Set on every path that reaches the end, including both catch blocks, whereas
            // ClientSN is set only on a successful reply.
            paymentResult.ClientSNCheck = timestamp;
            return paymentResult;
        }

        /// <summary>
        /// 支付查询
        /// </summary>
        public static PaymentResult Query(string sn, string client_sn)
        {
            string terminalsn = GetTerminalSN();
            string terminalkey = GetTerminalKey();
            string operator_name = CommBusiness.GetLoginUserCode();

            // Builds "order/query&terminalsn=…&terminalKey=…&paymentNo=…&secret=" (or clientSN in
            // place of paymentNo); this same string is posted as the request body below.
            StringBuilder signSrcStr = new StringBuilder();
            signSrcStr.Append("order/query");
            signSrcStr.Append("&terminalsn=" + terminalsn);
            signSrcStr.Append("&terminalKey=" + terminalkey);
            // A non-blank payment number takes priority, so client_sn is sent only when sn is
            // blank.
            if (!string.IsNullOrWhiteSpace(sn))
            {
                signSrcStr.Append("&paymentNo=" + sn);
            }
            else
            {
                signSrcStr.Append("&clientSN=" + client_sn);
            }
            signSrcStr.Append("&secret=");

            string src = signSrcStr.ToString();
            string signStr = EncryptionUtils.Md5(src + terminalkey);

            PaymentResult paymentResult = new PaymentResult();
            paymentResult.Success = false;
            paymentResult.Message = "";

            string url = Constants.LANVOVEXPay_URI + "order/query";

            try
            {
                //写日志
                Log4NetService.NotesToFile("门莱云支付查询接口请求参数:url=" + url + ",paymentNo=" + sn + ",client_sn=" + client_sn);


                //发送请求
                string ret = HttpUtils.httpPost(url, src, "", "", 30);
                //写日志
                Log4NetService.NotesToFile("门莱云支付查询接口请求response=" + ret);

                // A blank response returns Success false with an empty Message and no exception
                // flags set, unlike Pay.
                if (!string.IsNullOrWhiteSpace(ret))
                {
                    //解析返回结果
                    JObject json = (JObject)JsonConvert.DeserializeObject(ret);
                    paymentResult.ResultCode = json["result"].ToString();
                    // Two-level check: the outer result must be "10" before the inner data result
                    // is examined.
                    if ("10".Equals(paymentResult.ResultCode))
                    {
                        //平台处理成功
                        JObject dataMap = (JObject)JsonConvert.DeserializeObject(json["data"].ToString());

                        // ResultCode is overwritten with the inner result, so callers see the
                        // data-level code rather than the outer "10".
                        paymentResult.ResultCode = dataMap["result"].ToString();
                        // Inner result "10" or "20" both mark the payment as successful.
                        if ("10".Equals(paymentResult.ResultCode) || "20".Equals(paymentResult.ResultCode))
                        {
                            //支付成功 
                            paymentResult.Success = true;

                            JObject orderMap = (JObject)JsonConvert.DeserializeObject(dataMap["resultMap"].ToString());

                            // orderNo and paymentNo are read without a presence check, whereas
                            // status, orderStatus, clientSN, errorCode and message are copied only
                            // when present and non-blank.
                            paymentResult.OrderNo = orderMap["orderNo"].ToString();
                            if (null != orderMap["status"] && !string.IsNullOrWhiteSpace(orderMap["status"].ToString()))
                            {
                                paymentResult.Status = orderMap["status"].ToString();
                            }
                            if (null != orderMap["orderStatus"] && !string.IsNullOrWhiteSpace(orderMap["orderStatus"].ToString()))
                            {
                                paymentResult.OrderStatus = orderMap["orderStatus"].ToString();
                            }
                            if (null != orderMap["clientSN"] && !string.IsNullOrWhiteSpace(orderMap["clientSN"].ToString()))
                            {
                                paymentResult.ClientSN = orderMap["clientSN"].ToString();
                            }

                            //取出返回的paymentNo
                            paymentResult.PaymentNo = orderMap["paymentNo"].ToString();


                            if (null != dataMap["errorCode"] && !string.IsNullOrWhiteSpace(dataMap["errorCode"].ToString()))
                            {
                                paymentResult.ErrorCode = dataMap["errorCode"].ToString();
                            }
                            if (null != dataMap["message"] && !string.IsNullOrWhiteSpace(dataMap["message"].ToString()))
                            {
                                paymentResult.Message = dataMap["message"].ToString();
                            }


                        }
                        else
                        {
                            //平台返回 "result":"20" 门莱云平台处理失败
                            paymentResult.ErrorCode = dataMap["errorCode"].ToString();
                            // Inner results other than "10" or "20" take errorCode and message
                            // from the data object, which uses different key names than the outer
                            // error_code.
                            paymentResult.Message = dataMap["message"].ToString();
                        }
                    }
                    else
                    {
                        //平台未处理 "result":"20" 门莱云平台处理失败
                        paymentResult.ErrorCode = json["error_code"].ToString();
                        paymentResult.Message = json["message"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                // Unlike Pay, exceptions here set only Message and raise no IsException or
                // IsWebException flag.
                paymentResult.Message = ex.Message;
                Log4NetService.NotesToFile(ex.ToString());
            }

            return paymentResult;
        }


        /// <summary>
        /// 退款
        /// </summary>
        public static PaymentResult Refund(string sn, string total_amount, int payway, string original_total_fee)
        {
            string terminalsn = GetTerminalSN();
            string terminalkey = GetTerminalKey();
            string operator_name = CommBusiness.GetLoginUserCode();

            PaymentResult paymentResult = new PaymentResult();
            paymentResult.Success = false;
            paymentResult.Message = "";
            if (string.IsNullOrWhiteSpace(terminalsn) || string.IsNullOrWhiteSpace(terminalkey))
            {
                paymentResult.Message = ConstantMessages.PayParamIsNullMsg;
                return paymentResult;
            }

            // A new refund id is generated on each call, so calling Refund twice for one payment
            // sends two different refund ids.
            string merchantRefundId = GetMerchantRefundId();

            // Amounts are appended as given, so refundAmt and totalAmt carry the caller's strings
            // unchanged, e.g. "500" and "1000".
            StringBuilder signSrcStr = new StringBuilder();
            signSrcStr.Append("order/refund");
            signSrcStr.Append("&terminalsn=" + terminalsn);
            signSrcStr.Append("&terminalKey=" + terminalkey);
            signSrcStr.Append("&paymentNo=" + sn);
            signSrcStr.Append("&merchantRefundId=" + merchantRefundId);
            signSrcStr.Append("&refundAmt=" + total_amount);

            signSrcStr.Append("&totalAmt=" + original_total_fee); //原交易金额

            signSrcStr.Append("&payway=" + payway.ToString());
            signSrcStr.Append("&secret=");

            string src = signSrcStr.ToString();
            string signStr = EncryptionUtils.Md5(src + terminalkey);

            string url = Constants.LANVOVEXPay_URI + "order/refund";

            try
            {
                //写日志
                Log4NetService.NotesToFile("门莱云支付退款接口请求参数:url=" + url + ",paymentNo=" + sn + ",merchantRefundId=" + merchantRefundId + ",total_amount=" + total_amount + ",original_total_fee=" + original_total_fee + ",payway=");


                //发送请求
                string ret = HttpUtils.httpPost(url, src, "", "", 30);
                //写日志
                Log4NetService.NotesToFile("门莱云支付退款接口请求response=" + ret);

                // A blank response leaves Success false with an empty Message, and no flag marks
                // it as a network failure.
                if (!string.IsNullOrWhiteSpace(ret))
                {
                    //解析返回结果
                    JObject json = (JObject)JsonConvert.DeserializeObject(ret);

                    paymentResult.ResultCode = json["result"].ToString();
                    // Only the top-level result is checked; a "10" sets a fixed success message
                    // and reads no fields from data.
                    if ("10".Equals(paymentResult.ResultCode))
                    {
                        //处理成功
                        paymentResult.Success = true;
                        paymentResult.Message = "支付退款成功";

                    }
                    else
                    {
                        //处理失败
                        paymentResult.ErrorCode = json["error_code"].ToString();
                        paymentResult.Message = json["message"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception, including a missing error_code or message in a failure reply,
                // ends up here with Success still false.
                paymentResult.Message = ex.Message;
                Log4NetService.NotesToFile(ex.ToString());
            }
            return paymentResult;
        }

        /// <summary>
        /// 获取最新的clientSn
        /// </summary>
        /// <returns></returns>
        public static string GetClientSNNew()
        {
            // Returns the serial from the most recent Pay in any caller, since the field is
            // static; null if Pay has not run.
            return clientSNnew;
        }


        /// <summary>
        /// 获取商户退款单号
        /// </summary>
        /// <returns></returns>
        public static string GetMerchantRefundId()
        {
            // Concatenates the machine number, an eight-digit yyyyMMdd date and 12 random
            // characters, so the id's length depends on the machine number's length.
            string id = CommBusiness.GetMachNo() + DateTime.Now.ToString("yyyyMMdd") + CommBusiness.GetRandomString(12);
            return id;
        }

    }
}
