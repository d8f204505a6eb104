/*
 * Calls the back-office server's handOver endpoints for a checkout terminal and turns each JSON
 * reply into a BusinessResult. Every method follows the same path: build a dictionary of string
 * fields, send it to Constants.SERVER_URL plus an endpoint path through ClientSynBusiness, cast
 * the reply to a JObject and test it with isSuccess. On success the payload under "value" is
 * deserialized into DTOs. On a non-success reply the server's "message" is returned. On an
 * exception the exception message is returned and the full error is logged. The methods share no
 * state, but GetHandOverHistory yields records whose flowid GetHandOverDetailList sends back, and
 * GetHandOverData and HandOverAdd both add the onlygetfirstid field under the same terminal
 * parameter.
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
    /// Holds no fields, so every call stands alone and the methods can be called in any order.
    /// </summary>
    public class ApiHandOverBusiness : IApiHandOverBusiness
    {
        /// <summary>
        /// 获取交班数据
        /// </summary>
        /// <returns></returns>
        public BusinessResult GetHandOverData(t_sale_jkdDto model, bool printProFlag, bool printTypePrint, bool printRetireFlag, string jkdflag, string sorttype)
        {
            // result stays false unless isSuccess passes, and message stays empty unless a reply
            // message or exception fills it; the DTO slots stay null when their JSON part is
            // absent.
            bool result = false;
            string message = "";
            t_sale_jkdDto t_sale_jkdDto = null;
            List<t_sale_jkd_detailDto> t_sale_jkd_details = null;
            List<Models.ClientModels.HandOverProTypeDto> prinTypeHide = null;  // 打印隐藏指定的款台分类名称
            List<Models.ClientModels.HandOverProTypeDto> printProTypeHide = null; // 打印隐藏指定的商品分类名称
            List<Models.ClientModels.HandOverProTypeDto> printRetireHide = null;  // 打印隐藏指定的退货商品
            try
            {
                Dictionary<string, string> dic = new Dictionary<string, string>();
                dic.Add("operid", model.operid);
                // logintime may be null and is then sent as an empty string.
                dic.Add("logintime", model.logintime == null ? "" : model.logintime.ToString());
                dic.Add("logouttime", model.logouttime.ToString());
                dic.Add("machno", model.machno);
                // Each boolean is sent as "1" or "0", so true, false, true becomes "1", "0", "1".
                dic.Add("printProFlag", printProFlag ? "1" : "0");
                dic.Add("printTypePrint", printTypePrint ? "1" : "0");
                dic.Add("printRetireFlag", printRetireFlag ? "1" : "0");
                dic.Add("jkdflag", jkdflag);
                dic.Add("sorttype", sorttype);

                // The key is added with an empty value only when the terminal parameter
                // OnlyGetFirstId is "1"; an unset parameter falls back to "" and the key is left
                // out.
                if (CommBusiness.GetParameterValue("OnlyGetFirstId", "") == "1")
                {
                    dic.Add("onlygetfirstid", "");
                }

                string url = Constants.SERVER_URL + "handOver/getHandOverData";
                // Only a jkdflag of exactly "1" selects GET; any other value, null included,
                // selects POST.
                string method = jkdflag == "1" ? "GET" : "POST";
                string responseData = ClientSynBusiness.ZMHttpRequestLoading(url, dic, method, 10);
                // An empty or whitespace reply skips parsing and logging, so the caller gets false
                // with an empty message.
                if (!string.IsNullOrWhiteSpace(responseData))
                {
                    // The cast succeeds only for a JSON object; an array or scalar reply throws
                    // InvalidCastException, which the catch below turns into a failure result.
                    JObject jResult = (JObject)JsonConvert.DeserializeObject(responseData, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(jResult))
                    {
                        result = true;
                        // Success alone sets result to true, so a reply without "value" returns
                        // true with all DTOs null.
                        if (jResult["value"] != null && !string.IsNullOrWhiteSpace(jResult["value"].ToString()))
                        {
                            if (jResult["value"]["t_sale_jkd"] != null && !string.IsNullOrWhiteSpace(jResult["value"]["t_sale_jkd"].ToString()))
                            {
                                // The three hide lists are read from inside this t_sale_jkd
                                // object, so they are parsed only when that object is present.
                                t_sale_jkdDto = JsonConvert.DeserializeObject<t_sale_jkdDto>(jResult["value"]["t_sale_jkd"].ToString());

                                if (jResult["value"]["t_sale_jkd"]["prinTypeHide"] != null && !string.IsNullOrWhiteSpace(jResult["value"]["t_sale_jkd"]["prinTypeHide"].ToString()))
                                {
                                    prinTypeHide = JsonConvert.DeserializeObject<List<Models.ClientModels.HandOverProTypeDto>>(jResult["value"]["t_sale_jkd"]["prinTypeHide"].ToString());
                                }

                                if (jResult["value"]["t_sale_jkd"]["printProTypeHide"] != null && !string.IsNullOrWhiteSpace(jResult["value"]["t_sale_jkd"]["printProTypeHide"].ToString()))
                                {
                                    printProTypeHide = JsonConvert.DeserializeObject<List<Models.ClientModels.HandOverProTypeDto>>(jResult["value"]["t_sale_jkd"]["printProTypeHide"].ToString());
                                }

                                if (jResult["value"]["t_sale_jkd"]["printRetireHide"] != null && !string.IsNullOrWhiteSpace(jResult["value"]["t_sale_jkd"]["printRetireHide"].ToString()))
                                {
                                    printRetireHide = JsonConvert.DeserializeObject<List<Models.ClientModels.HandOverProTypeDto>>(jResult["value"]["t_sale_jkd"]["printRetireHide"].ToString());
                                }
                            }

                            // The detail lines are read separately from t_sale_jkd, so a reply can
                            // yield details without a header or a header without details.
                            if (jResult["value"]["detail"] != null && !string.IsNullOrWhiteSpace(jResult["value"]["detail"].ToString()))
                            {
                                t_sale_jkd_details = JsonConvert.DeserializeObject<List<t_sale_jkd_detailDto>>(jResult["value"]["detail"].ToString());
                            }
                        }
                    }
                    else
                    {
                        // If the reply has no "message" field this throws, and the catch then
                        // returns the exception text instead.
                        message = jResult["message"].ToString();
                    }
                }
            }
            catch (Exception err)
            {
                message = err.Message;
                Log4NetService.NotesToFile("GetHandOverData server return error:" + err.ToString());
            }
            // The hide lists follow the header and details in the order type, product type, then
            // retire; any not in the reply are passed as null.
            return new BusinessResult(result, message, t_sale_jkdDto, t_sale_jkd_details, prinTypeHide, printProTypeHide, printRetireHide);
        }
        /// <summary>
        /// 获取已设定的交接班款台类型列表
        /// </summary>
        /// <returns></returns>
        public BusinessResult GetHandOverTypeSet(int type)
        {
            bool result = false;
            string message = "";
            // Starting with an empty list means a successful reply without "value" returns an
            // empty list rather than null.
            List<string> typeList = new List<string>();
            try
            {
                Dictionary<string, string> dic = new Dictionary<string, string>();
                // The terminal number comes from CommBusiness.GetMachNo rather than from the
                // caller, and type is sent in decimal text, so 2 becomes "2".
                dic.Add("machno", CommBusiness.GetMachNo());
                dic.Add("type", type.ToString());

                string url = Constants.SERVER_URL + "handOver/getHandOverTypeSet";
                string responseData = ClientSynBusiness.ZMHttpRequestLoading(url, dic, "POST", 10);
                if (!string.IsNullOrWhiteSpace(responseData))
                {
                    JObject jResult = (JObject)JsonConvert.DeserializeObject(responseData, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(jResult))
                    {
                        result = true;
                        if (jResult["value"] != null && !string.IsNullOrWhiteSpace(jResult["value"].ToString()))
                        {
                            // "value" must be a JSON array of strings here; any other shape throws
                            // and is caught below.
                            typeList = JsonConvert.DeserializeObject<List<string>>(jResult["value"].ToString());
                        }
                    }
                    else
                    {
                        message = jResult["message"].ToString();
                    }
                }
            }
            catch (Exception err)
            {
                message = err.Message;
                Log4NetService.NotesToFile("GetUploadData server return error:" + err.ToString());
            }
            return new BusinessResult(result, message, typeList);
        }
        /// <summary>
        /// 设定交接班款台类型
        /// </summary>
        /// <returns></returns>
        public BusinessResult SetHandOverTypeSet(int type, List<t_bi_typeDto> list)
        {
            bool result = false;
            string message = "";
            // Only typeid is taken from each t_bi_typeDto. Two items with typeid "01" and "02"
            // become [{"typeid":"01"},{"typeid":"02"}].
            List<Dictionary<string, string>> typeList = new List<Dictionary<string, string>>();
            foreach (var item in list)
            {
                Dictionary<string, string> data = new Dictionary<string, string>();
                data.Add("typeid", item.typeid);
                typeList.Add(data);
            }
            try
            {
                Dictionary<string, string> dic = new Dictionary<string, string>();
                dic.Add("machno", CommBusiness.GetMachNo());
                dic.Add("type", type.ToString());
                // The category list travels as one JSON string inside the form field typeData, not
                // as separate fields.
                dic.Add("typeData", JsonConvert.SerializeObject(typeList));

                string url = Constants.SERVER_URL + "handOver/setHandOverTypeSet";
                string responseData = ClientSynBusiness.ZMHttpRequestLoading(url, dic, "POST", 10);
                if (!string.IsNullOrWhiteSpace(responseData))
                {
                    JObject jResult = (JObject)JsonConvert.DeserializeObject(responseData, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(jResult))
                    {
                        // Success carries no data back; the caller only learns whether the server
                        // accepted the setting.
                        result = true;
                    }
                    else
                    {
                        message = jResult["message"].ToString();
                    }
                }
            }
            catch (Exception err)
            {
                message = err.Message;
                Log4NetService.NotesToFile("GetUploadData server return error:" + err.ToString());
            }
            return new BusinessResult(result, message);
        }
        /// <summary>
        /// 交接班确认
        /// </summary>
        /// <param name="jkdDto"></param>
        /// <param name="jkdDetails"></param>
        /// <returns></returns>
        public BusinessResult HandOverAdd(t_sale_jkdDto jkdDto, List<t_sale_jkd_detailDto> jkdDetails)
        {
            bool result = false;
            string message = "";
            try
            {
                Dictionary<string, string> dic = new Dictionary<string, string>();
                // The header and detail lines are each serialized to a JSON string under the keys
                // jkdDate and jkdDetails, which are sent exactly as written.
                dic.Add("jkdDate", JsonConvert.SerializeObject(jkdDto));
                dic.Add("jkdDetails", JsonConvert.SerializeObject(jkdDetails));
                // The same OnlyGetFirstId check as in GetHandOverData, so the query and the
                // confirmation carry the flag together.
                if (CommBusiness.GetParameterValue("OnlyGetFirstId", "") == "1")
                {
                    dic.Add("onlygetfirstid", "");
                }
                string url = Constants.SERVER_URL + "handOver/handOverAdd";
                string responseData = ClientSynBusiness.ZMHttpRequestLoading(url, dic, "POST", 10);
                if (!string.IsNullOrWhiteSpace(responseData))
                {
                    JObject jResult = (JObject)JsonConvert.DeserializeObject(responseData, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(jResult))
                    {
                        result = true;
                    }
                    else
                    {
                        message = jResult["message"].ToString();
                    }
                }
            }
            catch (Exception err)
            {
                message = err.Message;
                // Failures here are logged under the prefix written in this line, so searching the
                // log by method name does not find them.
                Log4NetService.NotesToFile("UpTransFileList server return error:" + err.ToString());
            }
            return new BusinessResult(result, message);
        }
        /// <summary>
        /// 获取交接班记录
        /// </summary>
        /// <returns></returns>
        public BusinessResult GetHandOverHistory()
        {
            bool result = false;
            string message = "";
            // Starts empty so a success without "value" still returns a usable, empty collection.
            ObservableCollection<t_sale_jkdDto> jkdList = new ObservableCollection<t_sale_jkdDto>();
            try
            {
                Dictionary<string, string> dic = new Dictionary<string, string>();
                // History is asked for by terminal number only, so the server decides which shifts
                // and how many records come back.
                dic.Add("machno", CommBusiness.GetMachNo());

                string url = Constants.SERVER_URL + "handOver/getHandOverHistory";
                string responseData = ClientSynBusiness.ZMHttpRequestLoading(url, dic, "POST", 10);

                if (!string.IsNullOrWhiteSpace(responseData))
                {
                    JObject jResult = (JObject)JsonConvert.DeserializeObject(responseData, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(jResult))
                    {
                        result = true;
                        if (jResult["value"] != null && !string.IsNullOrWhiteSpace(jResult["value"].ToString()))
                        {
                            // Deserialization builds a new collection that replaces the empty one,
                            // and the returned result holds this new instance.
                            jkdList = JsonConvert.DeserializeObject<ObservableCollection<t_sale_jkdDto>>(jResult["value"].ToString());
                        }
                    }
                    else
                    {
                        message = jResult["message"].ToString();
                    }
                }
            }
            catch (Exception err)
            {
                message = err.Message;
                Log4NetService.NotesToFile("GetHandOverHistory server return error:" + err.ToString());
            }
            return new BusinessResult(result, message, jkdList);
        }
        /// <summary>
        /// 获取交接班明细
        /// </summary>
        /// <returns></returns>
        public BusinessResult GetHandOverDetailList(t_sale_jkdDto jkdDto)
        {
            bool result = false;
            string message = "";
            List<t_sale_jkd_detailDto> jkdDetails = new List<t_sale_jkd_detailDto>();
            try
            {
                Dictionary<string, string> dic = new Dictionary<string, string>();
                // Only flowid is read from the record passed in, so a record from
                // GetHandOverHistory is enough; a null jkdDto throws inside the try and becomes a
                // failure result.
                dic.Add("flowid", jkdDto.flowid);


                string url = Constants.SERVER_URL + "handOver/getHandOverDetail";
                // Unlike the other methods this calls ZMHttpRequest and passes no HTTP method.
                string responseData = ClientSynBusiness.ZMHttpRequest(url, dic, 10);

                if (!string.IsNullOrWhiteSpace(responseData))
                {
                    JObject jResult = (JObject)JsonConvert.DeserializeObject(responseData, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(jResult))
                    {
                        result = true;
                        // Both "value" and its "detail" part must be non-empty; otherwise the
                        // empty list created above is returned with result true.
                        if (jResult["value"] != null && !string.IsNullOrWhiteSpace(jResult["value"].ToString()) &&
                            jResult["value"]["detail"] != null && !string.IsNullOrWhiteSpace(jResult["value"]["detail"].ToString()))
                        {
                            jkdDetails = JsonConvert.DeserializeObject<List<t_sale_jkd_detailDto>>(jResult["value"]["detail"].ToString());
                        }
                    }
                    else
                    {
                        message = jResult["message"].ToString();
                    }
                }
            }
            catch (Exception err)
            {
                message = err.Message;
                Log4NetService.NotesToFile("GetHandOverDetailList server return error:" + err.ToString());
            }
            return new BusinessResult(result, message, jkdDetails);
        }
    }
}
