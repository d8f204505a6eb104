/*
 * Wraps the server's order endpoints (order list, order detail, reversing an order's checkout,
 * order log and a check on whether checkout reversal applies) and turns each JSON reply into a
 * BusinessResult. Each method builds a string dictionary of parameters and sends it through
 * ClientSynBusiness under Constants.SERVER_URL. It then reads the reply's content or message
 * fields. The first three methods catch exceptions and log them. The last two have no try block,
 * judge success by the message text, and fall back to an empty BusinessResult when no message
 * comes back. GetOrderList also writes the page count and total back into the query object it
 * receives.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IWebApiBusiness;
using Models.DtoModels;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SeviceLayer;

namespace ComBusinessLayer.WebApiBusiness
{
    public class ApiOrderBusiness : IApiOrderBusiness
    {
        /// <summary>
        /// 获取订单列表
        /// </summary>
        /// <param name="queryOrderParameter"></param>
        /// <returns></returns>
        public BusinessResult GetOrderList(QueryOrderParameter queryOrderParameter)
        {
            // These defaults are what the caller gets when the reply string is empty: failure, an
            // empty message and no data.
            bool issuccess = false;
            string msg = "";
            ObservableCollection<t_sale_masterDto> orderlist = null;
            try
            {
                // Dictionary.Add throws on a repeated key, so every key here must stay distinct.
                // The keys are spelled as the server expects, such as curentpage, and opertor is
                // fed from opertype.
                Dictionary<string, string> param = new Dictionary<string, string>();
                param.Add("billtype", queryOrderParameter.billtype);
                param.Add("datetype", queryOrderParameter.datetype);
                param.Add("pccond", queryOrderParameter.pccond);
                // Only the date part is sent, as four-digit year, month and day. The shift window
                // below is fixed to the whole day with an empty shift condition, so every shift in
                // the date range is covered.
                param.Add("startdate", queryOrderParameter.startdate.ToString("yyyy-MM-dd"));
                param.Add("enddate", queryOrderParameter.enddate.ToString("yyyy-MM-dd"));
                param.Add("startshift", "00:00");
                param.Add("endshift", "23:59");
                param.Add("shiftcond", "");
                param.Add("curentpage", queryOrderParameter.currentpage.ToString());
                param.Add("pagesize", queryOrderParameter.pagesize.ToString());
                param.Add("vipcond", queryOrderParameter.vipcond);
                param.Add("cashid", queryOrderParameter.cashid);
                param.Add("billno", queryOrderParameter.billno);
                param.Add("payid", queryOrderParameter.payid);
                param.Add("opertor", queryOrderParameter.opertype);
                param.Add("sid", CommBusiness.SID.ToString());
                param.Add("tabname", queryOrderParameter.tabname);
                // The request is a GET with 10 as the last argument. The same call is used by the
                // detail and reverse methods.
                string strJson = ClientSynBusiness.ZMHttpRequestLoading(Constants.SERVER_URL + "/appinterface/sward/reverse/ordelist/", param, "GET", 10);
                if (!string.IsNullOrWhiteSpace(strJson))
                {
                    JObject jsondata = (JObject)JsonConvert.DeserializeObject(strJson, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(jsondata) == true)
                    {
                        issuccess = true;
                        // issuccess is already true here, so a successful reply with empty content
                        // still yields success, with a null list.
                        if (jsondata["content"] != null && (!string.IsNullOrWhiteSpace(jsondata["content"].ToString())))
                        {
                            if (jsondata["content"]["orderlist"] != null && (!string.IsNullOrWhiteSpace(jsondata["content"]["orderlist"].ToString())))
                            {
                                // The list is deserialized only when orderlist is present and
                                // non-blank. Otherwise orderlist stays null, but pages and total
                                // are still read below.
                                orderlist = JsonConvert.DeserializeObject<ObservableCollection<t_sale_masterDto>>(jsondata["content"]["orderlist"].ToString());
                            }
                            // Paging figures are written into the caller's parameter object rather
                            // than into the result. Callers read queryOrderParameter.pages and
                            // total after the call to drive paging.
                            queryOrderParameter.pages = int.Parse(jsondata["content"]["pages"].ToString());
                            queryOrderParameter.total = int.Parse(jsondata["content"]["total"].ToString());
                        }
                    }
                    else
                    {
                        // On a failed reply the server's message becomes the result message and
                        // the data stays null.
                        msg = jsondata["message"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception, whether from the request, parsing or int.Parse, ends here. The
                // result carries the exception message, and the full exception is logged.
                msg = ex.Message;
                Log4NetService.NotesToFile("获取订单列表失败" + ex.ToString());
            }
            return new BusinessResult(issuccess, msg, orderlist);
        }

        /// <summary>
        /// 获取订单详情
        /// </summary>
        /// <param name="saleid"></param>
        /// <returns></returns>
        public BusinessResult GetOrderDetail(string saleid)
        {
            bool issuccess = false;
            string msg = "";
            OrderDetailDto orderDetail = null;
            try
            {
                Dictionary<string, string> param = new Dictionary<string, string>();
                param.Add("saleid", saleid);
                // This endpoint is called with POST, unlike the GET used for the list and for
                // reversal.
                string strJson = ClientSynBusiness.ZMHttpRequestLoading(Constants.SERVER_URL + "/appinterface/sward/reverse/order/", param, "POST", 10);
                if (!string.IsNullOrWhiteSpace(strJson))
                {
                    JObject jsondata = (JObject)JsonConvert.DeserializeObject(strJson, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(jsondata) == true)
                    {
                        issuccess = true;
                        if (jsondata["content"] != null && (!string.IsNullOrWhiteSpace(jsondata["content"].ToString())))
                        {
                            // The whole content node maps onto OrderDetailDto, not a sub-field as
                            // in GetOrderList.
                            orderDetail = JsonConvert.DeserializeObject<OrderDetailDto>(jsondata["content"].ToString());
                        }
                    }
                    else
                    {
                        msg = jsondata["message"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                msg = ex.Message;
                Log4NetService.NotesToFile("获取订单详情异常" + ex.ToString());
            }
            return new BusinessResult(issuccess, msg, orderDetail);
        }

        /// <summary>
        /// 反结订单
        /// </summary>
        /// <param name="saleid"></param>
        /// <returns></returns>
        public BusinessResult ReverseOrder(string saleid)
        {
            bool issuccess = false;
            string msg = "";
            OrderDetailDto orderDetail = null;
            try
            {
                Dictionary<string, string> param = new Dictionary<string, string>();
                // The key is the plural saleids, yet a single saleid value is sent as is.
                param.Add("saleids", saleid);
                string strJson = ClientSynBusiness.ZMHttpRequestLoading(Constants.SERVER_URL + "/appinterface/sward/reverse/accmount/", param, "GET", 10);
                if (!string.IsNullOrWhiteSpace(strJson))
                {
                    JObject jsondata = (JObject)JsonConvert.DeserializeObject(strJson, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(jsondata) == true)
                    {
                        issuccess = true;
                        // A successful reversal returns at once with an empty message and no data.
                        // The content of the reply is not read.
                        return new BusinessResult(issuccess, msg);
                    }
                    else
                    {
                        msg = jsondata["message"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                msg = ex.Message;
                Log4NetService.NotesToFile("反结订单异常" + ex.ToString());
            }
            return new BusinessResult(issuccess, msg, orderDetail);
        }

        /// <summary>
        /// 获取订单日志
        /// </summary>
        /// <param name="saleid"></param>
        /// <returns></returns>
        public BusinessResult GetOrderLogList(string saleid)
        {
            // There is no try block here, so errors from the request or JSON parsing reach the
            // caller instead of being logged.
            bool issuccess = false;
            Dictionary<string, string> param = new Dictionary<string, string>();
            param.Add("billid", saleid);
            // This uses ZMHttpRequest with 0 as the last argument, not the ZMHttpRequestLoading
            // call used above.
            string strJson = ClientSynBusiness.ZMHttpRequest(Constants.SERVER_URL + "/appinterface/sward/reverse/orderlog/", param, 0);
            JObject jsondata = (JObject)JsonConvert.DeserializeObject(strJson, ClientSynBusiness.JsonSeriSetting);
            // Success is decided by the message text equalling 成功 with a non-null content, not by
            // ClientSynBusiness.isSuccess as in the methods above.
            if (jsondata != null && jsondata["message"] != null && (jsondata["message"]).ToString() == "成功" && (jsondata["content"]) != null)
            {
                issuccess = true;
                // The content node is read as an array of log entries.
                ObservableCollection<t_order_logDto> order_logs = JsonConvert.DeserializeObject<ObservableCollection<t_order_logDto>>(jsondata["content"].ToString());
                return new BusinessResult(issuccess, "", order_logs);
            }
            else if (jsondata != null && jsondata["message"] != null)
            {
                string msg = (jsondata["message"]).ToString();
                // For any other message, that text is returned as a failure.
                return new BusinessResult(issuccess, msg);
            }
            // When there is no reply object or no message field, the parameterless BusinessResult
            // is returned.
            return new BusinessResult();
        }

        /// <summary>
        /// 验证该单是否已点反结
        /// </summary>
        /// <param name="saleid"></param>
        /// <returns></returns>
        public BusinessResult GetPCReveCheckout(string saleid)
        {
            bool issuccess = false;
            Dictionary<string, string> param = new Dictionary<string, string>();
            param.Add("saleid", saleid);
            // This posts the saleid to a vipbase endpoint, not the reverse endpoints used above.
            string strJson = ClientSynBusiness.ZMHttpRequest(Constants.SERVER_URL + "/appinterface/vipbase/PCReveCheckout/", param, 0);
            JObject jsondata = (JObject)JsonConvert.DeserializeObject(strJson, ClientSynBusiness.JsonSeriSetting);
            // It uses the same message-text rule as GetOrderLogList. Content only has to be
            // present: its value is never read, so success carries no data.
            if (jsondata != null && jsondata["message"] != null && (jsondata["message"]).ToString() == "成功" && (jsondata["content"]) != null)
            {
                issuccess = true;
                return new BusinessResult(issuccess, "");
            }
            else if (jsondata != null && jsondata["message"] != null)
            {
                // The server's message is passed through unchanged, so the caller can show why the
                // check failed.
                string msg = (jsondata["message"]).ToString();
                return new BusinessResult(issuccess, msg);
            }
            // If nothing usable came back, the default BusinessResult is returned.
            return new BusinessResult();
        }
    }
}
