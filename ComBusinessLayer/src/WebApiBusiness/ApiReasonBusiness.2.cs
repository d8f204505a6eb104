/*
 * Wraps the server's reason endpoints for the UI: each method posts form fields to a path under
 * Constants.SERVER_URL through ClientSynBusiness, parses the JSON reply and turns it into a
 * BusinessResult. ClientSynBusiness.isSuccess decides between success and failure. On failure the
 * message is the reply's "message" text, or the exception message. An empty or whitespace-only
 * reply gives a failed result with an empty message. No state is kept between calls, so the
 * methods can be called in any order.
 */
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IWebApiBusiness;
using Models.DtoModels;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SeviceLayer;
using System;
using System.Collections.Generic;

namespace ComBusinessLayer.WebApiBusiness
{
    /// <summary>
    /// Stateless. Every method builds its own request dictionary and catches every exception, so
    /// callers get a BusinessResult and no exception.
    /// </summary>
    public class ApiReasonBusiness : IApiReasonBusiness
    {
        /// <summary>
        /// 获取原因类型列表
        /// </summary>
        /// <returns></returns>
        public BusinessResult GetReasonTypeList()
        {
            bool result = false;
            string msg = "";
            List<t_bi_reason_typeDto> info = null;
            try
            {
                Dictionary<string, string> postData = new Dictionary<string, string>();
                // The request has no form fields. This is the only method that calls
                // ZMHttpRequestLoading; the others call ZMHttpRequest.
                string data = ClientSynBusiness.ZMHttpRequestLoading(Constants.SERVER_URL + "reason/GetReasonTypeList", postData);
                if (!string.IsNullOrWhiteSpace(data))
                {
                    JObject obj = (JObject)JsonConvert.DeserializeObject(data, ClientSynBusiness.JsonSeriSetting);
                    // The result counts as a success even when TypeList is absent or blank. In
                    // that case the returned list stays null, so callers must handle success with
                    // no data.
                    if (ClientSynBusiness.isSuccess(obj))
                    {
                        result = true;
                        if (obj["result"]["TypeList"] != null && !string.IsNullOrWhiteSpace(obj["result"]["TypeList"].ToString()))
                        {
                            // The TypeList token is turned back into text and deserialized again,
                            // using the default settings rather than JsonSeriSetting.
                            info = JsonConvert.DeserializeObject<List<t_bi_reason_typeDto>>(obj["result"]["TypeList"].ToString());
                        }
                    }
                    else
                    {
                        // Reached when isSuccess rejects the reply. The server's message becomes
                        // the user-facing text and the data stays null.
                        msg = obj["message"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                // The caller sees only the short message. The full exception text, prefixed with
                // ClientSynBusiness.RealName, goes to the log file.
                msg = ex.Message;
                Log4NetService.NotesToFile(ClientSynBusiness.RealName + ex.ToString());
            }
            return new BusinessResult(result, msg, info);
        }

        /// <summary>
        /// 修改原因详情
        /// </summary>
        /// <returns></returns>
        public BusinessResult UpdateReasonInfo(t_bi_reason_infoDto info)
        {
            bool result = false;
            string msg = "";
            try
            {
                Dictionary<string, string> postData = new Dictionary<string, string>();
                // Update identifies the reason by id and also sends its code. It sends the same
                // three fields as DeleteReasonInfo and differs only in the endpoint.
                postData.Add("value", info.value);
                postData.Add("code", info.code);
                // info.id is sent as its default ToString text. A null info throws here, and the
                // catch below turns that into a failed result.
                postData.Add("id", info.id.ToString());
                string data = ClientSynBusiness.ZMHttpRequest(Constants.SERVER_URL + "reason/UpdateReason", postData);
                if (!string.IsNullOrWhiteSpace(data))
                {
                    JObject obj = (JObject)JsonConvert.DeserializeObject(data, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(obj))
                    {
                        result = true;
                        // Returns early on success with an empty message. The final return is
                        // reached only on failure.
                        return new BusinessResult(result, msg);
                    }
                    else
                    {
                        msg = obj["message"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                msg = ex.Message;
                Log4NetService.NotesToFile(ClientSynBusiness.RealName + ex.ToString());
            }
            return new BusinessResult(result, msg);
        }

        /// <summary>
        /// 添加原因详情
        /// </summary>
        /// <returns></returns>
        public BusinessResult AddReasonInfo(t_bi_reason_infoDto info)
        {
            bool result = false;
            string msg = "";
            try
            {
                Dictionary<string, string> postData = new Dictionary<string, string>();
                postData.Add("value", info.value);
                // Adding sends just the text and its category, typeid. No id or code is sent.
                postData.Add("typeid", info.typeid);
                string data = ClientSynBusiness.ZMHttpRequest(Constants.SERVER_URL + "reason/AddReason", postData);
                if (!string.IsNullOrWhiteSpace(data))
                {
                    JObject obj = (JObject)JsonConvert.DeserializeObject(data, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(obj))
                    {
                        result = true;
                        return new BusinessResult(result, msg);
                    }
                    else
                    {
                        msg = obj["message"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                msg = ex.Message;
                Log4NetService.NotesToFile(ClientSynBusiness.RealName + ex.ToString());
            }
            return new BusinessResult(result, msg);

        }

        /// <summary>
        /// 删除原因详情
        /// </summary>
        /// <returns></returns>
        public BusinessResult DeleteReasonInfo(t_bi_reason_infoDto info)
        {
            bool result = false;
            string msg = "";
            try
            {
                Dictionary<string, string> postData = new Dictionary<string, string>();
                postData.Add("value", info.value);
                postData.Add("code", info.code);
                postData.Add("id", info.id.ToString());
                // Posts the same fields as UpdateReasonInfo but to the DeleteReason path.
                string data = ClientSynBusiness.ZMHttpRequest(Constants.SERVER_URL + "reason/DeleteReason", postData);
                if (!string.IsNullOrWhiteSpace(data))
                {
                    JObject obj = (JObject)JsonConvert.DeserializeObject(data, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(obj))
                    {
                        result = true;
                        return new BusinessResult(result, msg);
                    }
                    else
                    {
                        msg = obj["message"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                msg = ex.Message;
                Log4NetService.NotesToFile(ClientSynBusiness.RealName + ex.ToString());
            }
            return new BusinessResult(result, msg);
        }

        /// <summary>
        /// 获取原因列表
        /// </summary>
        /// <returns></returns>
        public BusinessResult GetReasonList(string typeid)
        {
            bool result = false;
            string msg = "";
            List<t_bi_reason_infoDto> info = null;
            try
            {
                Dictionary<string, string> postData = new Dictionary<string, string>();
                postData.Add("typeid", typeid);
                // Asks for page 1 with a page size of 999, so the whole category is read in one
                // call. Any reasons past the first 999 are not requested.
                postData.Add("page.PageIndex", "1");
                postData.Add("page.PageSize", "999");
                string data = ClientSynBusiness.ZMHttpRequest(Constants.SERVER_URL + "reason/GetReasonList", postData);
                if (!string.IsNullOrWhiteSpace(data))
                {
                    JObject obj = (JObject)JsonConvert.DeserializeObject(data, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(obj))
                    {
                        result = true;
                        // As with the type list, a missing or blank ReasonList still gives a
                        // success with null data.
                        if (obj["result"]["ReasonList"] != null && !string.IsNullOrWhiteSpace(obj["result"]["ReasonList"].ToString()))
                        {
                            info = JsonConvert.DeserializeObject<List<t_bi_reason_infoDto>>(obj["result"]["ReasonList"].ToString());
                        }
                        return new BusinessResult(result, msg, info);
                    }
                    else
                    {
                        msg = obj["message"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                msg = ex.Message;
                Log4NetService.NotesToFile(ClientSynBusiness.RealName + ex.ToString());
            }
            // The failure result carries no data argument, unlike the success return at 193.
            return new BusinessResult(result, msg);

        }

    }
}
