/*
 * Sends charge, refund, query, cancel and QR pre-create requests to the payment gateway. Each
 * request is a hand-built JSON body signed with an MD5 digest of that body followed by the
 * terminal key, and the gateway's two-level reply is turned into a PaymentResult. The terminal
 * serial number and key are read lazily from the store configuration and cached in static fields
 * shared by every call. Only Pay routes its POST through HttpRequestLoading, which runs the
 * request on the loading dialog's background worker and shows that dialog only if no reply arrives
 * within a short wait. Pay also stores the suffixed order number it sent in a static field, so a
 * later Query or Cancel can find the last charge.
 */
using ComBusinessLayer.WebApiBusiness;
using Models.PayModels;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SeviceLayer;
using SeviceLayer.ServiceHelper;
using System;
using System.Net;
using System.Text;

namespace ComBusinessLayer.BaseBusiness
{
    /// <summary>
    /// 使用收钱吧品牌商户服务商接口，实现支付的扫码支付、扫码退款、交易轮训查询功能。
    /// </summary>
    /// <remarks>
    /// https://platform.shouqianba.com/document/opr/v1.html#getting-started-overview
    /// http://shouqianba.sandbox.vbillbank.com/api/v2/acquiring_method/alipay_precreate
    /// 接入方式：http-Post+JSON，数据接口统一请求地址：http://api.shouqianba.com
    /// 加密方式：md5(body数据 + 私钥)
    /// </remarks>
    public class ShowQianBaBusiness
    {
        // the gateway's payway codes that PaymentBusiness sends for Alipay, WeChat and UnionPay
        public const string PAY_TYPE_ALIPAY = "2";
        public const string PAY_TYPE_WEIXIN = "3";
        public const string PAY_TYPE_UNIONPAY = "17";
        /// <summary>
        /// Shared by every call on every thread; both stay null until the matching getter first
        /// finds a non-blank configuration value, and nothing in this class resets them.
        /// </summary>
        static string terminalsn = null;
        static string terminalkey = null;

        /// <summary>
        /// 终端号
        /// </summary>
        /// <returns></returns>
		public static string GetTerminalSN()
        {
            // A blank value is re-read from the store configuration on each call, but once a
            // non-blank value is cached, later configuration changes are not seen here.
            if (string.IsNullOrWhiteSpace(terminalsn))
            {
                terminalsn = CommBusiness.systemParam.StoreInfo.terminalsn;
            }
            return terminalsn;
        }
        /// <summary>
        /// 终端密钥，加密请求内容生成签名的MD5摘要算法私钥
        /// </summary>
        /// <returns></returns>
		public static string GetTerminalKey()
        {
            if (string.IsNullOrWhiteSpace(terminalkey))
            {
                terminalkey = CommBusiness.systemParam.StoreInfo.terminalkey;
            }
            return terminalkey;
        }

        /// <summary>
        /// Written only by Pay, after the configuration check, and read by GetClientSNNew; it
        /// always holds the value from the most recent Pay call, whichever caller made it.
        /// </summary>
        static string ClientSN = null;
        /// <summary>
        /// 扫当面付 
        /// 实现扫码支付功能。调用支付阶段进入轮训，收到 200 的返回码。判断接口返回的结果：当ResultCode为200且为终态，说明支付成功，如ResultCode为异常返回码等待轮训接口返回结果。
        /// </summary>
        /// <param name="client_sn">商户自主维护的唯一订单号</param>
        /// <param name="total_amount">交易总金额，以“元”为单位(支付宝支付则不得低于1.00元)</param>
        /// <param name="dynamic_id">支付条码或二维码中的数字串，当支付方式为支付宝或微信时，必须填入支付条码或二维码中包含的纯数字字符串。</param>
        /// <param name="subject">订单的标题，显示在订单付款方的账单详情中。当支付宝支付，此字段值不得包含英文双引号—"。含有双引号时将会调用失败，请排查。</param>
        /// <param name="payway">支付渠道</param>
        /// <returns></returns>
		public static PaymentResult Pay(string client_sn, string total_amount, string dynamic_id, string subject, string payway)
        {
            // key receives the terminal serial number and sn receives the terminal key: key goes
            // into terminal_sn and is passed to the HTTP helper, while sn is only appended to the
            // body for signing.
            string key = GetTerminalSN();
            string sn = GetTerminalKey();
            string operatorUser = CommBusiness.GetLoginUserCode();
            PaymentResult payment = new PaymentResult();
            payment.Success = false;
            payment.Message = "";
            // Returns before any request is made, so ClientSN keeps its previous value and
            // ClientSNCheck is left unset on this path.
            if (string.IsNullOrWhiteSpace(key) || string.IsNullOrWhiteSpace(sn))
            {
                payment.Message = "收钱吧终端配置信息不存在";
                return payment;
            }
            // IsNullOrEmpty lets a whitespace-only subject through unchanged; only a null or empty
            // subject gets the default text.
            if (string.IsNullOrEmpty(subject))
            {
                subject = "订单的标题，显示在订单付款方的账单详情中。";

            }
            // A null dynamic_id throws NullReferenceException here, outside the try, straight to
            // the caller. Codes starting with any of these five prefixes are sent with an empty
            // payway, whatever the caller passed.
            if (dynamic_id.StartsWith("28") || dynamic_id.StartsWith("13") || dynamic_id.StartsWith("12") || dynamic_id.StartsWith("34") || dynamic_id.StartsWith("15"))
            {
                payway = "";
            }
            ///前台数据核对问题
            ClientSN = client_sn+"_"+ System.DateTime.Now.TimeOfDay.ToString();

            // The signature covers this exact string, so the body must not be rebuilt or
            // reformatted between signing and sending, or the digest will no longer match what is
            // posted.
            StringBuilder postData = new StringBuilder();
            postData.Append("{");
            postData.Append("\"terminal_sn\":\"" + key + "\",");
            // The value sent is the caller's number, an underscore and the time of day: "A100" at
            // 14:05:09.1234567 becomes "A100_14:05:09.1234567". A retry of the same order
            // therefore sends a different client_sn, and the gateway knows the order only by the
            // suffixed form.
            postData.Append("\"client_sn\":\"" + ClientSN + "\",");
            postData.Append("\"total_amount\":\"" + total_amount + "\",");
            postData.Append("\"dynamic_id\":\"" + dynamic_id + "\",");
            postData.Append("\"subject\":\"" + subject + "\",");
            postData.Append("\"operator\":\"" + operatorUser + "\",");
            postData.Append("\"payway\":\"" + payway + "\"");
            postData.Append("}");
            string url = Constants.ShouQianBa_URI + "upay/v2/pay";
            string body = postData.ToString();
            // The digest is taken over the body with the terminal key appended directly, with no
            // separator; the key itself never appears in the body.
            string sign = EncryptionUtils.Md5(body + sn);
            try
            {
                Log4NetService.NotesToFile("收钱吧订单创建调用请求URL：" + url + "请求信息(加密后)：" + body);
                // Runs through the loading helper with the charge warning text and a timeout of
                // 30. It may rethrow an exception caught on the worker, which then reaches the
                // catch clauses below, and it returns an empty string when the waiting dialog
                // closes with false.
                string result = HttpRequestLoading(url, body, key, sign, ConstantMessages.AliPayingWarning, 30);
                Log4NetService.NotesToFile("收钱吧订单创建响应：" + result);

                //成功==Succeed，Pending，失败=Fail失败（用于收款类API）；
                //成功=Succeed，Pending，Cancelled，失败=Failed（用于付款类API）。
                if (!string.IsNullOrWhiteSpace(result))
                {
                    // The outer result_code only says whether the gateway accepted the request;
                    // the payment outcome sits in the nested biz_response object.
                    JObject dtojson = (JObject)JsonConvert.DeserializeObject(result);
                    // If a key read here or below is absent, the indexer yields null and ToString
                    // throws NullReferenceException, which the general catch turns into Message.
                    payment.ResultCode = dtojson["result_code"].ToString();
                    if ("200".Equals(payment.ResultCode))
                    {
                        JObject biz_response = (JObject)JsonConvert.DeserializeObject(dtojson["biz_response"].ToString());
                        // ResultCode is overwritten with the inner code, so callers see e.g.
                        // PAY_SUCCESS after a 200 reply, and the outer code only when the outer
                        // code is not 200.
                        payment.ResultCode = biz_response["result_code"].ToString();
                        // Any other inner code, including in-progress ones, leaves Success false;
                        // callers are expected to follow up with Query to learn the final state.
                        if ("PAY_SUCCESS".Equals(payment.ResultCode))
                        {
                            payment.Success = true;
                            JObject data = (JObject)JsonConvert.DeserializeObject(biz_response["data"].ToString());
                            payment.Message = ConstantMessages.PaySuccessfully;
                            payment.PaymentNo = data["sn"].ToString();//收钱吧系统里的唯一订单号
                            // OrderNo and ClientSN both receive the suffixed client_sn echoed
                            // back, not the caller's original order number.
                            payment.OrderNo = data["client_sn"].ToString();//可能重复，不能用此判断支付结果
                            payment.ClientSN = data["client_sn"].ToString();
                            if (data["order_status"] != null && !string.IsNullOrWhiteSpace(data["order_status"].ToString()))
                                payment.OrderStatus = data["order_status"].ToString();//订单状态
                        }
                        else
                        {
                            // These null checks only guard the individual fields; if data itself
                            // is missing, indexing into it throws and the general catch records
                            // the message.
                            if (biz_response["data"]["order_status"] != null && !string.IsNullOrWhiteSpace(biz_response["data"]["order_status"].ToString()))
                                payment.OrderStatus = biz_response["data"]["order_status"].ToString();
                            if (biz_response["data"]["client_sn"] != null && !string.IsNullOrWhiteSpace(biz_response["data"]["client_sn"].ToString()))
                                payment.ClientSN = biz_response["data"]["client_sn"].ToString();
                            if (biz_response["data"]["client_sn"] != null && !string.IsNullOrWhiteSpace(biz_response["data"]["client_sn"].ToString()))
                                payment.OrderNo = biz_response["data"]["client_sn"].ToString();

                            // On failure, ErrorCode and Message come from biz_response, while
                            // OrderStatus and ClientSN may already have been filled from data
                            // above.
                            payment.ErrorCode = biz_response["error_code"].ToString();
                            payment.Message = biz_response["error_message"].ToString();
                        }

                    }
                    else
                    {
                        // The outer error fields are read only when the outer code is not 200.
                        payment.ErrorCode = dtojson["error_code"].ToString();
                        payment.Message = dtojson["error_message"].ToString();

                    }
                }
                else
                {
                    // A blank reply, including the empty string returned when the waiting dialog
                    // closes with false, is flagged as a network failure with an empty Message, so
                    // the caller can poll instead of treating the sale as declined.
                    payment.IsWebException = true;
                }
            }
            catch (WebException err)
            {
                // WebException, including one thrown on the worker and rethrown by
                // HttpRequestLoading, sets IsWebException. Other exceptions, such as JSON parse
                // errors, leave it false.
                payment.IsWebException = true;
                payment.Message = err.Message;
                Log4NetService.NotesToFile("收钱吧订单创建调用响应异常：" + err.ToString());
            }
            catch (Exception err)
            {
                payment.Message = err.Message;
                Log4NetService.NotesToFile("收钱吧订单创建调用响应异常：" + err.ToString());
            }

            // Set on every path past the configuration check, including after exceptions, so the
            // caller always has the suffixed number to query even when no reply arrived.
            payment.ClientSNCheck = ClientSN;
            return payment;
        }

        #region 扫码退款
        /// <summary>
        /// 扫码退款 退款请求是同步接口，调用成功说明退款成功。
        /// </summary>
        /// <param name="sn">由收钱吧系统生成并用于返回结果的订单号</param>
        /// <param name="refund_request_no">退款请求唯一编号，在终端返回码为 200 时返回退款请求唯一编号。若调用接口返回终端异常返回码，则终端不会给该退款单分配新的退款请求号，下次继续发起退款时，需要传上一次退款单【已发起过的退款单】的退款请求唯一编号</param>
        /// <param name="refund_amount">退款的金额（以元为单位）</param>
        /// <returns></returns>
		public static PaymentResult Refund(string sn, string refund_request_no, string refund_amount)
        {
            // As in Pay, key is the terminal serial number and sn_password the signing key; here
            // sn is the gateway order number supplied by the caller.
            string key = GetTerminalSN();
            string sn_password = GetTerminalKey();
            string operatorUser = CommBusiness.GetLoginUserCode();

            PaymentResult payment = new PaymentResult();
            payment.Success = false;
            payment.Message = "";
            // Missing configuration returns before any request, with Success false and this
            // message.
            if (string.IsNullOrWhiteSpace(key) || string.IsNullOrWhiteSpace(sn_password))
            {
                payment.Message = "收钱吧终端配置信息不存在";
                return payment;
            }
            //退款请求是同步接口，调用成功说明退款成功。
            StringBuilder post = new StringBuilder();
            // Same signing rule as Pay: the posted string must equal the string hashed below with
            // the terminal key appended.
            post.Append("{");
            post.Append("\"terminal_sn\":\"" + key + "\",");
            post.Append("\"sn\":\"" + sn + "\",");
            post.Append("\"refund_request_no\":\"" + refund_request_no + "\",");
            post.Append("\"refund_amount\":\"" + refund_amount + "\",");
            post.Append("\"operator\":\"" + operatorUser + "\"");
            post.Append("}");
            string body = post.ToString();
            string sign = EncryptionUtils.Md5(body + sn_password);

            string url = Constants.ShouQianBa_URI + "upay/v2/refund";
            try
            {
                Log4NetService.NotesToFile("收钱吧退款调用请求URL：" + url + "请求信息：" + body);
                // Posted directly on the calling thread with a timeout of 30 and no waiting
                // dialog, so the caller blocks until the reply or an exception.
                string result = WebApiBusiness.HttpUtils.httpPost(url, body, key, sign, 30);
                Log4NetService.NotesToFile("收钱吧退款调用响应：" + result);
                if (!string.IsNullOrWhiteSpace(result))
                {
                    JObject dtojson = (JObject)JsonConvert.DeserializeObject(result);
                    payment.ResultCode = dtojson["result_code"].ToString();
                    if ("200".Equals(payment.ResultCode))
                    {
                        JObject biz_response = (JObject)JsonConvert.DeserializeObject(dtojson["biz_response"].ToString());
                        // The inner code replaces the outer one in ResultCode, just as in Pay.
                        payment.ResultCode = biz_response["result_code"].ToString();// <result_code>REFUND_SUCCESS（退款成功）或REFUND_PENDING（退款处理中）</result_code>
                        //收钱吧返回退款状态有两种REFUND_SUCCESS（退款成功）或REFUND_PENDING（退款处理中）
                        if ("REFUND_SUCCESS".Equals(payment.ResultCode) || "REFUND_PENDING".Equals(payment.ResultCode))
                        {
                            // REFUND_PENDING also sets Success true with the same success message,
                            // so callers can only tell the two apart by ResultCode.
                            payment.Success = true;
                            JObject data = (JObject)JsonConvert.DeserializeObject(biz_response["data"].ToString());
                            payment.Message = "退款成功";
                            // OrderNo holds the echoed client_sn, which for charges made by Pay is
                            // the suffixed form.
                            payment.PaymentNo = data["sn"].ToString();//收钱吧系统里的唯一订单号
                            payment.OrderNo = data["client_sn"].ToString();// 可能重复，不能用此判断支付结果
                            payment.PayWay = data["payway"].ToString();//支付方式
                            // RefundOrderNo is filled from the same sn field as PaymentNo, so both
                            // hold one value.
                            payment.RefundOrderNo = data["sn"].ToString();//收钱吧系统里的唯一订单号
                        }
                        else
                        {
                            payment.ErrorCode = biz_response["error_code"].ToString();
                            payment.Message = biz_response["error_message"].ToString();
                        }
                    }
                    else
                    {
                        payment.ErrorCode = dtojson["error_code"].ToString();
                        payment.Message = dtojson["error_message"].ToString();
                    }
                }

            }
            catch (Exception err)
            {
                // Every exception, network errors included, only sets Message; IsWebException
                // stays false here, unlike in Pay.
                payment.Message = err.Message;
                Log4NetService.NotesToFile("收钱吧退款调用响应异常：" + err.ToString());
            }
            return payment;
        }
        #endregion

        #region 交易查询
        /// <summary>
        /// 扫码查询 交易轮询查询总时间请勿超过 75 秒且轮训间隔勿小于 5 秒。
        /// </summary>
        /// <param name="sn">由收钱吧系统生成并用于返回结果的订单号</param>
        /// <param name="client_sn">商户自主维护的唯一订单号</param>
        /// <returns></returns>
		public static PaymentResult Query(string sn, string client_sn)
        {
            // The operator code is read but not placed in the query body.
            string key = GetTerminalSN();
            string sn_password = GetTerminalKey();
            string operatorUser = CommBusiness.GetLoginUserCode();

            StringBuilder pos = new StringBuilder();
            pos.Append("{");
            pos.Append("\"terminal_sn\":\"" + key + "\"");
            // sn takes precedence; client_sn is sent only when sn is blank. For charges made by
            // Pay, the gateway stored the suffixed value from ClientSNCheck or GetClientSNNew, not
            // the caller's order number.
            if (!string.IsNullOrWhiteSpace(sn))
            {
                pos.Append(",\"sn\":\"" + sn + "\"");
            }
            else
            {
                pos.Append(",\"client_sn\":\"" + client_sn + "\"");
            }
            pos.Append("}");
            string body = pos.ToString();
            string sign = EncryptionUtils.Md5(body + sn_password);
            // Unlike Pay and Refund, the result is created after the body, and there is no
            // configuration check before sending.
            PaymentResult payment = new PaymentResult();
            payment.Success = false;
            payment.Message = "";
            string url = Constants.ShouQianBa_URI + "upay/v2/query";
            try
            {
                Log4NetService.NotesToFile("收钱吧查询调用请求URL：" + url + "请求信息：" + body);
                // Posted directly with a timeout of 30, blocking the calling thread.
                string result = WebApiBusiness.HttpUtils.httpPost(url, body, key, sign, 30);
                Log4NetService.NotesToFile("收钱吧查询调用响应：" + result);
                if (!string.IsNullOrWhiteSpace(result))
                {
                    JObject dtojson = (JObject)JsonConvert.DeserializeObject(result);
                    payment.ResultCode = dtojson["result_code"].ToString();
                    if ("200".Equals(payment.ResultCode))
                    {
                        JObject biz_response = (JObject)JsonConvert.DeserializeObject(dtojson["biz_response"].ToString());
                        payment.ResultCode = biz_response["result_code"].ToString();
                        // QUERY_SUCCESS only means the gateway answered the query; the payment
                        // state must be read from Status and OrderStatus.
                        if ("QUERY_SUCCESS".Equals(payment.ResultCode))
                        {
                            // Success true here says nothing about whether the customer paid.
                            payment.Success = true;
                            JObject data = (JObject)JsonConvert.DeserializeObject(biz_response["data"].ToString());
                            payment.OrderNo = data["client_sn"].ToString();//订单编号
                            // status and order_status are read without null checks, so a reply
                            // missing either field ends in the general catch with Success already
                            // set true.
                            payment.Status = data["status"].ToString();// closed关闭 created已创建单没有付款 paying付款中 paid已付款
                            payment.OrderStatus = data["order_status"].ToString();//已付款才细分订单状态：成功==Succeed，Pending，失败=Fail失败（用于收款类API）；成功=Succeed，Pending，Cancelled，失败=Failed（用于付款类API）
                            payment.ClientSN = data["client_sn"].ToString();//不变sn，
                            // On a successful query the error fields are optional, so they are
                            // copied only when present and non-blank; Message otherwise stays
                            // empty.
                            if (biz_response["error_code"] != null && !string.IsNullOrWhiteSpace(biz_response["error_code"].ToString()))
                            {
                                payment.ErrorCode = biz_response["error_code"].ToString();
                            }
                            if (biz_response["error_message"] != null && !string.IsNullOrWhiteSpace(biz_response["error_message"].ToString()))
                            {
                                payment.Message = biz_response["error_message"].ToString();
                            }
                        }
                        else
                        {
                            payment.ErrorCode = biz_response["error_code"].ToString();
                            payment.Message = biz_response["error_message"].ToString();
                        }
                    }
                    else
                    {
                        payment.ErrorCode = dtojson["error_code"].ToString();
                        payment.Message = dtojson["error_message"].ToString();
                    }
                }
            }
            catch (Exception err)
            {
                // All exceptions only set Message; the ResultCode and fields read before the
                // failure are kept.
                payment.Message = err.Message;
                Log4NetService.NotesToFile("收钱吧查询调用响应异常：" + err.ToString());
            }
            return payment;
        }
        #endregion

        #region 交易撤销
        /// <summary>
        /// 扫码撤销 在 client_sn 或 sn 单据状态不是已付款或完结，而是创建成功或支付失败时调用。
        /// </summary>
        /// <param name="sn"></param>
        /// <param name="client_sn"></param>
        /// <returns></returns>
		public static PaymentResult Cancel(string sn, string client_sn)
        {
            // Built like Query: terminal_sn plus either sn or, when sn is blank, client_sn.
            string key = GetTerminalSN();
            string sn_password = GetTerminalKey();
            string operatorUser = CommBusiness.GetLoginUserCode();

            StringBuilder post = new StringBuilder();
            post.Append("{");
            post.Append("\"terminal_sn\":\"" + key + "\"");
            // sn wins when both are given; client_sn must be the suffixed value the gateway
            // received from Pay.
            if (!string.IsNullOrWhiteSpace(sn))
            {
                post.Append(",\"sn\":\"" + sn + "\"");
            }
            else
            {
                post.Append(",\"client_sn\":\"" + client_sn + "\"");
            }
            post.Append("}");
            string body = post.ToString();
            string sign = EncryptionUtils.Md5(body + sn_password);
            PaymentResult payment = new PaymentResult();
            payment.Success = false;
            payment.Message = "";
            string url = Constants.ShouQianBa_URI + "upay/v2/cancel";
            try
            {
                Log4NetService.NotesToFile("收钱吧撤销调用请求URL：" + url + "请求信息：" + body);
                string result = ComBusinessLayer.WebApiBusiness.HttpUtils.httpPost(url, body, key, sign, 30);
                Log4NetService.NotesToFile("收钱吧撤销调用响应：" + result);
                if (!string.IsNullOrWhiteSpace(result))
                {
                    JObject dtojson = (JObject)JsonConvert.DeserializeObject(result);
                    payment.ResultCode = dtojson["result_code"].ToString();
                    if ("200".Equals(payment.ResultCode))
                    {
                        JObject biz_response = (JObject)JsonConvert.DeserializeObject(dtojson["biz_response"].ToString());
                        payment.ResultCode = biz_response["result_code"].ToString();
                        // Contains rather than Equals, so any inner code that includes this text
                        // counts as a successful cancel.
                        if (payment.ResultCode.Contains("CANCEL_SUCCESS"))
                        {
                            // Only client_sn and order_status are copied on success; PaymentNo
                            // stays unset.
                            payment.Success = true;
                            JObject data = (JObject)JsonConvert.DeserializeObject(biz_response["data"].ToString());
                            payment.Message = "交易取消成功";
                            payment.OrderNo = data["client_sn"].ToString();//订单编号
                            payment.OrderStatus = data["order_status"].ToString();//已付款才细分订单状态：成功==Succeed，Pending，失败=Fail失败（用于收款类API）；成功=Succeed，Pending，Cancelled，失败=Failed（用于付款类API）
                        }
                        else
                        {
                            payment.ErrorCode = biz_response["error_code"].ToString();
                            payment.Message = biz_response["error_message"].ToString();
                        }
                    }
                    else
                    {
                        payment.ErrorCode = dtojson["error_code"].ToString();
                        payment.Message = dtojson["error_message"].ToString();
                    }
                }
            }
            catch (Exception err)
            {
                // As in Query, every exception only sets Message and IsWebException stays false.
                payment.Message = err.Message;
                Log4NetService.NotesToFile("收钱吧撤销调用响应异常：" + err.ToString());
            }
            return payment;
        }
        #endregion

        #region 聚合支付_预下单接口
        /// <summary>
        /// 预下单接口，用于生成包含收钱吧订单信息及支付信息的支付二维码数据（二维码包含数据可达 200 汉字），顾客扫码支付。
        /// </summary>
        /// <param name="client_sn"></param>
        /// <param name="total_amount"></param>
        /// <param name="subject"></param>
        /// <param name="payway"></param>
        /// <returns></returns>
		public static PaymentResult Precreate(string client_sn, string total_amount, string subject, string payway)
        {

            //请求接口地址
            string url = Constants.ShouQianBa_URI + "upay/v2/precreate";
            // key is the terminal serial number and sn the signing key, in the same order as in
            // Pay.
            string key = GetTerminalSN();
            string sn = GetTerminalKey();
            string operatorUser = CommBusiness.GetLoginUserCode();
            PaymentResult payment = new PaymentResult();
            payment.Success = false;
            payment.Message = "";
            // Missing configuration returns before the request, with Success false and this
            // message.
            if (string.IsNullOrWhiteSpace(key) || string.IsNullOrWhiteSpace(sn))
            {
                payment.Message = "收钱吧终端配置信息不存在";
                return payment;
            }
            if (string.IsNullOrEmpty(subject))
            {
                subject = "订单标题";

            }
            // Uses the same underscore and time-of-day suffix as Pay, but keeps it in a local
            // variable. GetClientSNNew still returns Pay's last value, and the suffixed pre-create
            // number comes back only in ClientSN from the reply.
            string clientSN = client_sn+"_"+ System.DateTime.Now.TimeOfDay.ToString();
            StringBuilder postData = new StringBuilder();
            postData.Append("{");
            postData.Append("\"terminal_sn\":\"" + key + "\",");
            postData.Append("\"client_sn\":\"" + clientSN + "\",");
            postData.Append("\"total_amount\":\"" + total_amount + "\",");
            postData.Append("\"subject\":\"" + subject + "\",");
            postData.Append("\"operator\":\"" + operatorUser + "\",");
            postData.Append("\"payway\":\"" + payway + "\"");
            postData.Append("}");

            string body = postData.ToString();
            string sign = EncryptionUtils.Md5(body + sn);
            try
            {
                Log4NetService.NotesToFile("Precreate前台参数：" + url + " Body：" + body);
                // Posted directly with a timeout of 30 and no waiting dialog.
                string result = WebApiBusiness.HttpUtils.httpPost(url, body, key, sign, 30);
                Log4NetService.NotesToFile("Precreate响应：" + result);

                if (!string.IsNullOrWhiteSpace(result))
                {
                    JObject dtojson = (JObject)JsonConvert.DeserializeObject(result);
                    payment.ResultCode = dtojson["result_code"].ToString();
                    if ("200".Equals(payment.ResultCode))
                    {
                        JObject biz_response = (JObject)JsonConvert.DeserializeObject(dtojson["biz_response"].ToString());
                        payment.ResultCode = biz_response["result_code"].ToString();
                        // Matched with Contains, like Cancel, so any inner code that includes this
                        // text counts as success.
                        if (payment.ResultCode.Contains("PRECREATE_SUCCESS"))
                        {
                            payment.Success = true;
                            JObject data = (JObject)JsonConvert.DeserializeObject(biz_response["data"].ToString());
                            payment.Message = "订单创建成功";
                            payment.PaymentNo = data["sn"].ToString();//收钱吧系统里的唯一订单号
                            payment.OrderNo = data["client_sn"].ToString();//可能重复，不能用此判断支付结果
                            payment.OrderStatus = data["order_status"].ToString();//订单状态
                            // QrCode carries the content to render for the customer to scan; it is
                            // filled only on the success path.
                            payment.QrCode = data["qr_code"].ToString();//支付二维码内容
                            payment.PayWay = data["payway"].ToString();//收款方式
                            payment.ClientSN = data["client_sn"].ToString();//终端生成的订单号
                        }
                        else
                        {
                            payment.ErrorCode = biz_response["error_code"].ToString();
                            payment.Message = biz_response["error_message"].ToString();
                        }
                    }
                    else
                    {
                        payment.ErrorCode = dtojson["error_code"].ToString();
                        payment.Message = dtojson["error_message"].ToString();
                    }
                }
            }
            catch (Exception err)
            {
                // Exceptions are logged and their text goes to Message; a WebException also sets
                // IsWebException.
                payment.IsWebException = err is WebException;
                payment.Message = err.Message;
                Log4NetService.NotesToFile("Precreate请求-响应-异常：" + err.ToString());
            }
            // ResultCode and ErrorCode reflect whatever was parsed before any exception.
            return payment;
        }
        #endregion

        #region
        /// <summary>
        /// 获取ClientSN
        /// </summary>
        /// <returns></returns>
        public static string GetClientSNNew()
        {
            // Returns null until Pay has passed its configuration check at least once; afterwards
            // it is the suffixed client_sn of the latest Pay call from any caller.
            return ClientSN;
        }
        #endregion

        /// <summary>
        /// 封装收钱吧支付请求方法（在线程中调用HTTP方法，现实支付倒计时器）
        /// </summary>
        /// <param name="url"></param>
        /// <param name="body"></param>
        /// <param name="sn"></param>
        /// <param name="sign"></param>
        /// <param name="loadingtext"></param>
        /// <param name="timeout"></param>
        /// <returns></returns>
		public static string HttpRequestLoading(string url, string body, string sn, string sign, string loadingtext = "", int timeout = 0)
        {
            // Left null until the worker stores the reply, so null means no reply yet, while an
            // empty string can still be a real reply.
            string aliResult = null;
            if (string.IsNullOrWhiteSpace(loadingtext))
                loadingtext = "正在交易...";
            // Holds an exception caught on the worker so it can be rethrown on the calling thread.
            Exception ex = null;
            // The dialog is created but not shown yet; its background worker carries out the POST.
            var BusLoading = new BusLoadingWait(loadingtext);
            // The handler captures aliResult and ex by closure; both are written on the worker
            // thread and read by the loop and checks below.
            BusLoading.BWAsyn.DoWork += delegate (object s, System.ComponentModel.DoWorkEventArgs e)
            {
                try
                {
                    // httpPost receives the serial number passed in as sn, with the signature and
                    // timeout unchanged from the caller.
                    aliResult = WebApiBusiness.HttpUtils.httpPost(url, body, sn, sign, timeout);
                }
                catch (Exception err)
                {
                    // Catching here instead of letting the worker fail keeps the exception
                    // available for the rethrow below.
                    ex = err;
                }
            };
            // Starts the worker; the POST runs in the background while this thread continues into
            // the wait loop.
            BusLoading.RunBWAsyn();
            // Busy-waits until the 500 timer reports expiry or a reply lands. A fast reply returns
            // without the dialog ever appearing.
            TimeOutService timeout1 = new TimeOutService(500);
            // The loop does no sleeping, so the calling thread stays busy for the whole wait.
            while (!timeout1.isTimeOutByMilliseconds())
            {
                if (aliResult != null)
                {
                    break;
                }
            }
            // The exception is checked right after the wait, and again after the dialog for one
            // raised later.
            if (ex != null)
            {
                // Rethrowing on the calling thread lets Pay's catch clauses flag a WebException as
                // a network failure.
                throw ex;
            }
            if (aliResult == null)
            {
                // ShowDialog blocks the calling thread until the dialog closes. A false result
                // returns an empty string, which Pay marks as a web exception.
                if (BusLoading.ShowDialog() == false)
                {
                    return "";
                }
            }
            if (ex != null)
            {
                throw ex;
            }
            // Returns the worker's reply, or null if the dialog closed without false before any
            // reply was stored.
            return aliResult;
        }
    }
}
