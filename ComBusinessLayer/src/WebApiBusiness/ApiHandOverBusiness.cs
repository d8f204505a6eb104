/*
 * Wraps the head-office handover endpoints for the checkout client and turns each server reply
 * into a BusinessResult. Every method follows one pattern: it builds a string-to-string parameter
 * map, posts it to a route under Constants.SERVER_URL, parses the reply as a JSON object, and
 * checks it with ClientSynBusiness.isSuccess. On success it deserializes the parts under "Data".
 * On failure it copies "Msg" into the message. Exceptions are logged and their message returned,
 * so callers never see a throw from inside a try block. The class keeps no state, so the methods
 * can be called in any order.
 */
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IWebApiBusiness;
using Models.ClientModels;
using Models.DtoModels;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SeviceLayer;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Web;
using System.Windows;

namespace ComBusinessLayer.WebApiBusiness
{
    /// <summary>
    /// Each public method returns a BusinessResult whose first value is the success flag. It is
    /// false with an empty message when the server returns nothing or only whitespace.
    /// </summary>
    public class ApiHandOverBusiness : IApiHandOverBusiness
    {
        /// <summary>
        /// Reads one cashier's handover summary for a shift window. The four bool flags pick which
        /// breakdowns the server includes, and the server receives them as the literal strings
        /// "true" and "false". jkdflag also selects the transport type for the request.
        /// </summary>
        public BusinessResult GetHandOverData(t_sale_jkdDto model,
            bool printProFlag,
            bool printTypePrint,
            bool printRetireFlag,
            string jkdflag,
            string sorttype,
            string machnos,
            string cashids,
            bool printPresentFlag)
        {
            // These outputs stay null unless the reply contains them. A successful reply can still
            // return null model, details or breakdown lists.
            bool result = false;
            string msg = "";
            t_sale_jkdDto jkdModel = null;
            List<t_sale_jkd_detailDto> jkdDetails = null;
            List<HandOverProTypeDto> cashCls = null;
            List<HandOverProTypeDto> cashShopCls = null;
            List<HandOverProTypeDto> cashReturns = null;
            List<HandOverProTypeDto> cashPresents = null;
            try
            {
                Dictionary<string, string> parametersOld = new Dictionary<string, string>();
                parametersOld.Add("operID", model.operid);
                // A null login time is sent as an empty string. Both times use a 24-hour clock
                // with seconds, so 2:05:09 PM is sent as 14:05:09.
                parametersOld.Add("logintime", model.logintime == null ? "" : model.logintime.Value.ToString("yyyy-MM-dd HH:mm:ss"));
                parametersOld.Add("logouttime", model.logouttime.ToString("yyyy-MM-dd HH:mm:ss"));
                parametersOld.Add("machno", model.machno);
                parametersOld.Add("printProFlag", printProFlag ? "true" : "false");
                parametersOld.Add("printTypeFlag", printTypePrint ? "true" : "false");
                parametersOld.Add("printretireflag", printRetireFlag ? "true" : "false");
                parametersOld.Add("jkdflag", jkdflag);
                parametersOld.Add("sorttype", sorttype);
                parametersOld.Add("machnos", machnos);
                parametersOld.Add("cashids", cashids);
                parametersOld.Add("printPresentFlag", printPresentFlag ? "true" : "false");
                // The extra shopcode parameter is added only when the local SaleModel setting is
                // exactly "A". Any other value, or the empty default, leaves it out.
                if (CommBusiness.GetParameterValue("SaleModel", "") == "A")
                {
                    parametersOld.Add("shopcode", "1000");
                }
                string handOverDataUrl = Constants.SERVER_URL + @"/api/Report/GetHandOverData";
                // Only the exact string "0" selects "domain". Any other jkdflag, including null,
                // selects "lannetix". For example, "1" selects "lannetix".
                string tranType = jkdflag == "0" ? "domain" : "lannetix";
                string responseResult = ClientSynBusiness.ZMHttpRequestLoading(handOverDataUrl, parametersOld, tranType, 10);

                if (!string.IsNullOrWhiteSpace(responseResult))
                {
                    // The cast assumes the reply is a JSON object. A top-level array or scalar
                    // throws here, and the catch block turns it into a failed result.
                    JObject jsonResult = (JObject)JsonConvert.DeserializeObject(responseResult, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(jsonResult))
                    {
                        // Success is set before any payload is read. If a later deserialization
                        // throws, the catch block overwrites msg but result stays true.
                        result = true;
                        if (jsonResult["Data"] != null && !string.IsNullOrWhiteSpace(jsonResult["Data"].ToString()))
                        {
                            // The four breakdown arrays are nested inside the jkdModel object, not
                            // beside it. They are read only when jkdModel itself is present and
                            // non-blank.
                            if (jsonResult["Data"]["jkdModel"] != null && !string.IsNullOrWhiteSpace(jsonResult["Data"]["jkdModel"].ToString()))
                            {
                                jkdModel = JsonConvert.DeserializeObject<t_sale_jkdDto>(jsonResult["Data"]["jkdModel"].ToString());
                                // Each breakdown is optional and checked on its own, so a missing
                                // cash_cls still lets cash_shop_cls and the others load.
                                if (jsonResult["Data"]["jkdModel"]["cash_cls"] != null && !string.IsNullOrWhiteSpace(jsonResult["Data"]["jkdModel"]["cash_cls"].ToString()))
                                {
                                    cashCls = JsonConvert.DeserializeObject<List<HandOverProTypeDto>>(jsonResult["Data"]["jkdModel"]["cash_cls"].ToString());
                                }
                                if (jsonResult["Data"]["jkdModel"]["cash_shop_cls"] != null && !string.IsNullOrWhiteSpace(jsonResult["Data"]["jkdModel"]["cash_shop_cls"].ToString()))
                                {
                                    cashShopCls = JsonConvert.DeserializeObject<List<HandOverProTypeDto>>(jsonResult["Data"]["jkdModel"]["cash_shop_cls"].ToString());
                                }
                                if (jsonResult["Data"]["jkdModel"]["cash_returns"] != null && !string.IsNullOrWhiteSpace(jsonResult["Data"]["jkdModel"]["cash_returns"].ToString()))
                                {
                                    cashReturns = JsonConvert.DeserializeObject<List<HandOverProTypeDto>>(jsonResult["Data"]["jkdModel"]["cash_returns"].ToString());
                                }
                                if (jsonResult["Data"]["jkdModel"]["cash_presents"] != null && !string.IsNullOrWhiteSpace(jsonResult["Data"]["jkdModel"]["cash_presents"].ToString()))
                                {
                                    cashPresents = JsonConvert.DeserializeObject<List<HandOverProTypeDto>>(jsonResult["Data"]["jkdModel"]["cash_presents"].ToString());
                                }
                            }
                            // jkdDetails sits beside jkdModel under Data and is read even when
                            // jkdModel is absent.
                            if (jsonResult["Data"]["jkdDetails"] != null && !string.IsNullOrWhiteSpace(jsonResult["Data"]["jkdDetails"].ToString()))
                            {
                                jkdDetails = JsonConvert.DeserializeObject<List<t_sale_jkd_detailDto>>(jsonResult["Data"]["jkdDetails"].ToString());
                            }
                        }
                    }
                    else
                    {
                        // A failed reply is expected to carry "Msg". If it is missing, ToString
                        // throws and the catch block reports that exception's message instead.
                        msg = jsonResult["Msg"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                msg = ex.Message;

                Log4NetService.NotesToFile("ApiHandOverBusiness--GetHandOverData error：" + ex.ToString());
            }
            // The payload is handed back positionally in this order: model, details, category,
            // shop-category, return and gift lists. Callers that read it by position depend on
            // this order.
            return new BusinessResult(result, msg, jkdModel, jkdDetails, cashCls, cashShopCls, cashReturns, cashPresents);
        }
        /// <summary>
        /// Reads the category ids saved for this machine and the given type. It returns an empty
        /// list, never null, when the reply has no Data.
        /// </summary>
        public BusinessResult GetHandOverTypeSet(int  type)
        {
            bool result = false;
            string msg = "";

            List<string> typeids = new List<string>();
            try
            {
                Dictionary<string, string> parameters = new Dictionary<string, string>();
                // Only the machine number and the type scope the lookup, so every cashier on the
                // same machine shares the setting.
                parameters.Add("machno", CommBusiness.GetMachNo());
                parameters.Add("type", type.ToString());
                string handOverDataUrl = Constants.SERVER_URL + @"/api/RetailSale/GetHandOverTypeSet";
                string tranType = "lannetix";
                string responseResult = ClientSynBusiness.ZMHttpRequestLoading(handOverDataUrl, parameters, tranType, 10);
                if (!string.IsNullOrWhiteSpace(responseResult))
                {
                    JObject jsonResult = (JObject)JsonConvert.DeserializeObject(responseResult, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(jsonResult))
                    {
                        result = true;
                        if (jsonResult["Data"] != null && !string.IsNullOrWhiteSpace(jsonResult["Data"].ToString()))
                        {
                            // Data is expected to be a flat JSON array of strings, for example
                            // ["01","02"].
                            typeids = JsonConvert.DeserializeObject<List<string>>(jsonResult["Data"].ToString());
                        }
                    }
                    else
                    {
                        msg = jsonResult["Msg"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                msg = ex.Message;

                Log4NetService.NotesToFile("ApiHandOverBusiness--GetHandOverTypeSet error：" + ex.ToString());
            }
            return new BusinessResult(result, msg, typeids);
        }
        /// <summary>
        /// Saves the chosen category list for this machine and type. Only each item's typeid is
        /// sent; other fields of t_bi_typeDto are ignored.
        /// </summary>
        public BusinessResult SetHandOverTypeSet(int type, List<t_bi_typeDto> list)
        {
            bool result = false;
            string msg = "";
            List<Dictionary<string, string>> listOld = new List<Dictionary<string, string>>();
            // This loop runs before the try block, so a null list throws out of the method instead
            // of becoming a failed result. An empty list sends "[]". Duplicates are sent as given.
            foreach (t_bi_typeDto item in list)
            {
                Dictionary<string, string> dicOld = new Dictionary<string, string>();
                dicOld.Add("typeid", item.typeid);
                listOld.Add(dicOld);
            }
            try
            {
                Dictionary<string, string> parameters = new Dictionary<string, string>();
                parameters.Add("machno", CommBusiness.GetMachNo());
                parameters.Add("type", type.ToString());
                // The ids go as one JSON string. For two items with typeids "01" and "02" it is
                // [{"typeid":"01"},{"typeid":"02"}].
                parameters.Add("typeids", JsonConvert.SerializeObject(listOld));
                // The save posts to the Table route with "domain", while the read above uses the
                // RetailSale route with "lannetix".
                string handOverDataUrl = Constants.SERVER_URL + @"/api/Table/SetHandOverTypeSet";
                string tranType = "domain";
                string responseResult = ClientSynBusiness.ZMHttpRequestLoading(handOverDataUrl, parameters, tranType, 10);
                if (!string.IsNullOrWhiteSpace(responseResult))
                {
                    JObject jsonResult = (JObject)JsonConvert.DeserializeObject(responseResult, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(jsonResult))
                    {
                        // The reply carries no payload here, so success alone is reported.
                        result = true;
                    }
                    else
                    {
                        msg = jsonResult["Msg"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                msg = ex.Message;

                Log4NetService.NotesToFile("ApiHandOverBusiness--SetHandOverTypeSet error：" + ex.ToString());
            }
            return new BusinessResult(result, msg);
        }

        /// <summary>
        /// Submits a finished handover. The header and its detail lines go as two JSON-encoded
        /// strings in one request, so the server receives both together.
        /// </summary>
        public BusinessResult HandOverAdd(t_sale_jkdDto jkdDto, List<t_sale_jkd_detailDto> jkdDetails)
        {
            bool result = false;
            string msg = "";
            try
            {
                Dictionary<string, string> listOld = new Dictionary<string, string>();
                listOld.Add("jkd", JsonConvert.SerializeObject(jkdDto));
                // A null detail list is serialized as the JSON literal null rather than an empty
                // array.
                listOld.Add("jkdDetails", JsonConvert.SerializeObject(jkdDetails));
                // As in GetHandOverData, shopcode is sent only when SaleModel is "A". The value
                // sent here is "ZY", not the one used there.
                if (CommBusiness.GetParameterValue("SaleModel", "") == "A")
                {
                    listOld.Add("shopcode", "ZY");
                }

                string handOverDataUrl = Constants.SERVER_URL + @"/api/Report/HandOverAdd";
                string tranType = "domain";
                string responseResult = ClientSynBusiness.ZMHttpRequestLoading(handOverDataUrl, listOld, tranType, 10);
                if (!string.IsNullOrWhiteSpace(responseResult))
                {
                    JObject jsonResult = (JObject)JsonConvert.DeserializeObject(responseResult, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(jsonResult))
                    {
                        result = true;
                    }
                    else
                    {
                        msg = jsonResult["Msg"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                msg = ex.Message;

                Log4NetService.NotesToFile("ApiHandOverBusiness--HandOverAdd error：" + ex.ToString());
            }
            return new BusinessResult(result, msg);
        }   
        /// <summary>
        /// Lists past handovers for this machine only. The collection starts empty, so callers get
        /// an empty collection rather than null when Data is absent.
        /// </summary>
        public BusinessResult GetHandOverHistory()
        {
            bool result = false;
            string msg = "";
            ObservableCollection<t_sale_jkdDto> handOver = new ObservableCollection<t_sale_jkdDto>();
            try
            {
                Dictionary<string, string> listOld = new Dictionary<string, string>();
                listOld.Add("machno", CommBusiness.GetMachNo());

                string handOverDataUrl = Constants.SERVER_URL + @"/api/Report/GetHandOverHistory";
                string tranType = "lannetix";
                string responseResult = ClientSynBusiness.ZMHttpRequestLoading(handOverDataUrl, listOld, tranType, 10);
                if (!string.IsNullOrWhiteSpace(responseResult))
                {
                    JObject jsonResult = (JObject)JsonConvert.DeserializeObject(responseResult, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(jsonResult))
                    {
                        result = true;
                        if (jsonResult["Data"] != null && !string.IsNullOrWhiteSpace(jsonResult["Data"].ToString()))
                        {
                            // The deserialized collection replaces the initial empty one rather
                            // than adding to it.
                            handOver = JsonConvert.DeserializeObject<ObservableCollection<t_sale_jkdDto>>(jsonResult["Data"].ToString());
                        }
                    }
                    else
                    {
                        msg = jsonResult["Msg"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                msg = ex.Message;

                Log4NetService.NotesToFile("ApiHandOverBusiness--GetHandOverHistory error：" + ex.ToString());
            }
            return new BusinessResult(result, msg, handOver);
        } 
        /// <summary>
        /// Loads the detail lines of one past handover, identified only by its flowid, typically
        /// taken from an entry returned by GetHandOverHistory.
        /// </summary>
        public BusinessResult GetHandOverDetailList(t_sale_jkdDto jkdDto)
        {
            bool result = false;
            string msg = "";
            List<t_sale_jkd_detailDto> list = new List<t_sale_jkd_detailDto>();
            try
            {
                Dictionary<string, string> listOld = new Dictionary<string, string>();
                // A null jkdDto throws inside the try block, so it yields a failed result with the
                // exception message.
                listOld.Add("flowid", jkdDto.flowid);

                string handOverDataUrl = Constants.SERVER_URL + @"/api/Report/GetHandOverDetailList";
                // Unlike the other methods, this call uses ZMHttpRequest and passes no transport
                // type.
                string responseResult = ClientSynBusiness.ZMHttpRequest(handOverDataUrl, listOld, 10);
                if (!string.IsNullOrWhiteSpace(responseResult))
                {
                    JObject jsonResult = (JObject)JsonConvert.DeserializeObject(responseResult, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(jsonResult))
                    {
                        result = true;
                        // The lines sit one level deeper than elsewhere, at Data.Data, as in
                        // {"Data":{"Data":[...]}}. If either level is missing or blank, the list
                        // stays empty while result is still true.
                        if (jsonResult["Data"] != null && !string.IsNullOrWhiteSpace(jsonResult["Data"].ToString())&&jsonResult["Data"]["Data"]!=null && !string.IsNullOrWhiteSpace(jsonResult["Data"]["Data"].ToString()))
                        {
                            list = JsonConvert.DeserializeObject<List<t_sale_jkd_detailDto>>(jsonResult["Data"]["Data"].ToString());
                        }
                    }
                    else
                    {
                        msg = jsonResult["Msg"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                msg = ex.Message;

                Log4NetService.NotesToFile("ApiHandOverBusiness--GetHandOverDetailList error：" + ex.ToString());
            }
            // The list is never null: it is either the initial empty list or the deserialized
            // replacement.
            return new BusinessResult(result, msg, list);
        }
    }
}
