/*
 * Wraps the back-office order endpoints. Each public method builds a string dictionary of form
 * fields, posts it through ClientSynBusiness to a path under Constants.SERVER_URL, parses the
 * reply as a JObject and packs the outcome into a BusinessResult. GetOrderList, GetOrderDetail and
 * ReverseOrder use the loading-dialog request and catch, log and report every exception.
 * GetOrderLogList and GetPCReveCheckout instead use the plain request and check the Code field
 * themselves. GetOrderList also writes paging totals back into the caller's query object, so the
 * caller reads pages and total from that same object after the call.
 */
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IWebApiBusiness;
using Models.DtoModels;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SeviceLayer;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace ComBusinessLayer.WebApiBusiness
{
    /// <summary>
    ///  获取订单详情
    /// </summary>
    public class ApiOrderBusiness : IApiOrderBusiness
    {
        #region 获取订单信息列表

        /// <summary>
        /// 获取订单信息列表
        /// </summary>
        /// <returns></returns>
        public BusinessResult GetOrderList(QueryOrderParameter queryOrderParameter)
        {
            // Starts as failure and is set true only when ClientSynBusiness.isSuccess accepts the
            // reply, so an empty or whitespace reply returns false with an empty message.
            bool blIsSucceed = false;
            string message = "";
            // Stays null when the reply has no list, so a successful call can still hand back null
            // data; callers should check the data before binding it.
            ObservableCollection<t_sale_masterDto> ordermasterlist = null;
            try
            {
                Dictionary<string, string> parameterdic = new Dictionary<string, string>();
                #region 查询条件
                parameterdic.Add("billtype", queryOrderParameter.billtype);
                parameterdic.Add("datetype", queryOrderParameter.datetype);
                parameterdic.Add("pccond", queryOrderParameter.pccond);
                // Only year, month and day are sent, so any time part of startdate and enddate is
                // dropped; a DateTime at hour 14 produces the same string as one at midnight.
                parameterdic.Add("startdate", queryOrderParameter.startdate.ToString("yyyy-MM-dd"));
                parameterdic.Add("enddate", queryOrderParameter.enddate.ToString("yyyy-MM-dd"));
                // mbcond and cashcond are always sent empty, whatever the query object holds.
                parameterdic.Add("mbcond", "");
                parameterdic.Add("cashcond", "");
                parameterdic.Add("currentpage", queryOrderParameter.currentpage.ToString());
                parameterdic.Add("pagesize", queryOrderParameter.pagesize.ToString());
                parameterdic.Add("vipcond", queryOrderParameter.vipcond);
                parameterdic.Add("cashid", queryOrderParameter.cashid);
                parameterdic.Add("billno", queryOrderParameter.billno);
                parameterdic.Add("payid", queryOrderParameter.payid);
                parameterdic.Add("opertype", queryOrderParameter.opertype);
                // The comsid field comes from the shared CommBusiness.SID value rather than from
                // the query object.
                parameterdic.Add("comsid", CommBusiness.SID.ToString());
                parameterdic.Add("tabname", queryOrderParameter.tabname);
                #endregion
                string result = ClientSynBusiness.ZMHttpRequestLoading(Constants.SERVER_URL + "/api/appOrderManage/getOrderPageList", parameterdic, "正在获取订单列表...", 10);
                if (!string.IsNullOrWhiteSpace(result))
                {
                    // The cast to JObject requires the reply to be a JSON object; a reply such as
                    // a bare array makes the cast throw, and the catch turns that into the
                    // returned message.
                    JObject json = (JObject)JsonConvert.DeserializeObject(result, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(json))
                    {
                        blIsSucceed = true;
                        if (json["RetData"] != null
                            && !string.IsNullOrWhiteSpace(json["RetData"].ToString()))
                        {
                            // A missing or blank list leaves ordermasterlist null, but the paging
                            // numbers below are still read.
                            if (json["RetData"]["list"] != null && !string.IsNullOrWhiteSpace(json["RetData"]["list"].ToString()))
                            {

                                ordermasterlist = JsonConvert.DeserializeObject<ObservableCollection<t_sale_masterDto>>(json["RetData"]["list"].ToString());
                            }
                            // Writes paging back into the caller's parameter object; for example,
                            // a reply with pages 3 and total 25 leaves queryOrderParameter.pages
                            // at 3 and total at 25 for the pager to show.
                            queryOrderParameter.pages = int.Parse(json["RetData"]["pages"].ToString());
                            queryOrderParameter.total = int.Parse(json["RetData"]["total"].ToString());
                        }
                    }
                    else
                    {
                        // On a rejected reply the server's RetMsg becomes the message, and the
                        // data stays null.
                        message = json["RetMsg"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                // Only the exception's Message goes back to the caller, while the full exception
                // text goes to the log file.
                message = ex.Message;
                Log4NetService.NotesToFile("获取餐厅收银订单列表返回值异常:" + ex.ToString());
            }
            return new BusinessResult(blIsSucceed, message, ordermasterlist);
        }
        #endregion

        #region 获取订单详情
        /// <summary>
        /// 获取订单详情
        /// </summary>
        /// <param name="saleid"></param>
        /// <returns></returns>
        public BusinessResult GetOrderDetail(string saleid)
        {
            bool blIsSucceed = false;
            string message = "";
            OrderDetailDto orderDetailDto = null;//订单详情记录
            try
            {
                Dictionary<string, string> parameterdic = new Dictionary<string, string>();
                parameterdic.Add("saleid", saleid);
                string result = ClientSynBusiness.ZMHttpRequestLoading(Constants.SERVER_URL + "/api/appOrderManage/getOrderDetail", parameterdic, "正在获取订单详情...", 10);
                if (!string.IsNullOrWhiteSpace(result))
                {
                    JObject json = (JObject)JsonConvert.DeserializeObject(result, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(json))
                    {
                        blIsSucceed = true;
                        // The whole RetData object is deserialized as one OrderDetailDto; a blank
                        // RetData leaves it null while the result still reports success.
                        if (json["RetData"] != null && !string.IsNullOrWhiteSpace(json["RetData"].ToString()))
                        {
                            orderDetailDto = JsonConvert.DeserializeObject<OrderDetailDto>(json["RetData"].ToString());

                        }
                    }
                    else
                    {
                        message = json["RetMsg"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                message = ex.Message;
                Log4NetService.NotesToFile("获取订单详情返回值异常:" + ex.ToString());
            }
            return new BusinessResult(blIsSucceed, message, orderDetailDto);
        }
        #endregion

        #region 反结账
        /// <summary>
        /// 反结账
        /// </summary>
        /// <param name="saleid"></param>
        /// <returns></returns>
        public BusinessResult ReverseOrder(string saleid)
        {
            bool blIsSucceed = false;
            string message = "";
            OrderDetailDto orderDetailDto = null;//订单详情记录
            try
            {
                Dictionary<string, string> parameterdic = new Dictionary<string, string>();
                parameterdic.Add("saleid", saleid);
                string result = ClientSynBusiness.ZMHttpRequestLoading(Constants.SERVER_URL + "/api/appOrderManage/againcheckout", parameterdic, "正在反结账，请稍候...", 10);
                if (!string.IsNullOrWhiteSpace(result))
                {
                    JObject json = (JObject)JsonConvert.DeserializeObject(result, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(json))
                    {
                        blIsSucceed = true;
                        // Success returns at once with an empty message and no data; the reply's
                        // RetData is not read.
                        return new BusinessResult(blIsSucceed, message);
                    }
                    else
                    {
                        message = json["RetMsg"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                message = ex.Message;
                Log4NetService.NotesToFile("反结账返回值异常:" + ex.ToString());
            }
            // Reached only after an empty reply, a rejected reply or an exception.
            return new BusinessResult(blIsSucceed, message, orderDetailDto);
        }
        #endregion

        #region 获取订单的日志记录
        /// <summary>
        /// 获取订单的日志记录
        /// </summary>
        /// <param name="saleid"></param>
        /// <returns></returns>
        public BusinessResult GetOrderLogList(string saleid)
        {
            bool blIsSucceed = false;

            Dictionary<string, string> parameterdic = new Dictionary<string, string>();
            parameterdic.Add("saleid", saleid);

            // This method has no try block, so anything thrown while requesting or parsing reaches
            // the caller instead of being logged here.
            JObject json = (JObject)JsonConvert.DeserializeObject(ClientSynBusiness.ZMHttpRequest(Constants.SERVER_URL + "/api/appOrderManage/queryOrderOperationLogList", parameterdic, 0), ClientSynBusiness.JsonSeriSetting);
            // Success requires Code to equal the string "0000" and RetData to be non-null;
            // isSuccess is not used here as it is in the methods above.
            if (json != null && json["Code"].ToString() == "0000" && json["RetData"] != null)
            {
                blIsSucceed = true;
                // RetData is read as an array of log rows and returned as an observable collection
                // for binding.
                ObservableCollection<t_order_logDto> logDtoslist = JsonConvert.DeserializeObject<ObservableCollection<t_order_logDto>>(json["RetData"].ToString());
                return new BusinessResult(blIsSucceed, "", logDtoslist);
            }
            else if (json != null && json["RetMsg"] != null)
            {
                // A reply that fails the check but carries RetMsg returns that text with failure.
                string retMsg = json["RetMsg"].ToString();
                return new BusinessResult(blIsSucceed, retMsg);
            }
            // Returned when there is no reply object, or when the reply fails the check and has no
            // RetMsg; the BusinessResult comes from its parameterless constructor.
            return new BusinessResult();
        }
        #endregion

        /// <summary>
        /// 查询一单多付的明细
        /// </summary>
        /// <param name="saleid"></param>
        /// <returns></returns>
        public BusinessResult GetPCReveCheckout(string saleid)
        {
            bool blIsSucceed = false;

            Dictionary<string, string> parameterdic = new Dictionary<string, string>();
            parameterdic.Add("saleid", saleid);

            JObject json = (JObject)JsonConvert.DeserializeObject(ClientSynBusiness.ZMHttpRequest(Constants.SERVER_URL + "/api/appOrderManage/queryorderpcinfo", parameterdic, 0), ClientSynBusiness.JsonSeriSetting);
            if (json != null && json["Code"].ToString() == "0000" && json["RetData"] != null)
            {
                blIsSucceed = true;

                // Only the success flag is returned; RetData is checked for presence but its
                // contents are not read.
                return new BusinessResult(blIsSucceed, "");
            }
            else if (json != null && json["RetMsg"] != null)
            {
                string retMsg = json["RetMsg"].ToString();
                return new BusinessResult(blIsSucceed, retMsg);
            }
            return new BusinessResult();
        }
    }
}
