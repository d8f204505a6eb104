/*
 * Fetches, changes and records shift hand-overs by sending requests to the server and turning its
 * JSON replies into BusinessResult objects. Each method builds a string dictionary of parameters
 * and sends it to Constants.SERVER_URL plus a path taken from GlobalVars.Instance, through
 * ClientSynBusiness.ZMHttpRequestLoading or, for the detail list, ClientSynBusiness.ZMHttpRequest.
 * The reply is parsed into a JObject, checked with ClientSynBusiness.isSuccess, and the payload is
 * read from its data node. A blank reply gives a result with isSuccess false and an empty errMsg,
 * while exceptions are logged through Log4NetService and their message is returned.
 * GetHandOverDetailList needs a record's flowid, which a record returned by GetHandOverHistory can
 * supply.
 */
using ComBusinessLayer.BaseBusiness;
using Models.DtoModels;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using SeviceLayer;
using System.Web;
using Models.ClientModels;
using System.Windows;
using ComBusinessLayer.IWebApiBusiness;

namespace ComBusinessLayer.WebApiBusiness
{
    /// <summary>
    /// 交接班业务
    /// </summary>
    public class ApiHandOverBusiness : IApiHandOverBusiness
    {
        #region 获取交接班信息
        /// <summary>
        /// 获取交接班信息
        /// </summary>
        public BusinessResult GetHandOverData(t_sale_jkdDto model, bool printProFlag, bool printTypePrint, bool printRetireFlag, string jkdflag ,string sorttype)
        {
            // All five payloads start as null and stay null when the reply lacks the matching
            // node, so code reading this BusinessResult must expect null lists even on success.
            bool isSuccess = false;
            string errMsg = "";
            t_sale_jkdDto jkdDto = null;
            List<t_sale_jkd_detailDto> jkDetails = null;
            List<HandOverProTypeDto> handOverProTypeDtos = null;
            List<HandOverProTypeDto> handOverProTypeDtosDish = null;
            List<HandOverProTypeDto> handOverProTypeDtosDetail = null;
            try
            {
                Dictionary<string, string> paramsDic = new Dictionary<string, string>();
                paramsDic.Add(GlobalVars.Instance.operatorIdStr, model.operid);
                // The login time is nullable: null is sent as an empty string, otherwise as a
                // 24-hour timestamp, so 9:05:07 in the evening becomes 21:05:07.
                paramsDic.Add(GlobalVars.Instance.logintimeStr, model.logintime == null ? "" : model.logintime.Value.ToString("yyyy-MM-dd HH:mm:ss"));
                // The logout time is not nullable here, so it is always sent in the same format.
                paramsDic.Add(GlobalVars.Instance.logouttimeStr, model.logouttime.ToString("yyyy-MM-dd HH:mm:ss"));
                paramsDic.Add(GlobalVars.Instance.machnoStr, model.machno);
                // Each boolean switch goes out as the isOneStr or isZeroStr flag string rather
                // than as true or false.
                paramsDic.Add(GlobalVars.Instance.printProFlagStr, printProFlag ? GlobalVars.Instance.isOneStr : GlobalVars.Instance.isZeroStr);
                paramsDic.Add(GlobalVars.Instance.printTypePrintStr, printTypePrint ? GlobalVars.Instance.isOneStr : GlobalVars.Instance.isZeroStr);
                paramsDic.Add(GlobalVars.Instance.printRetireFlagStr, printRetireFlag ? GlobalVars.Instance.isOneStr : GlobalVars.Instance.isZeroStr);
                // The jkdflag value is sent unchanged and also decides the request encoding a few
                // lines below.
                paramsDic.Add(GlobalVars.Instance.jkdflagStr, jkdflag);
                paramsDic.Add(GlobalVars.Instance.sorttypeStr, sorttype);
                // The extra flag key is added only when the jjxt_reportver parameter equals "2";
                // any other value, including the empty default, leaves the key out.
                if (CommBusiness.GetParameterValue("jjxt_reportver", "") == "2")
                {
                    paramsDic.Add(GlobalVars.Instance.accountrepflagStr, "2082");
                }
                string url = Constants.SERVER_URL + GlobalVars.Instance.receiptsDataUrl;
                // When jkdflag equals isOneStr the parameters are posted as JSON, otherwise as a
                // form.
                string postDataStr = jkdflag == GlobalVars.Instance.isOneStr ? GlobalVars.Instance.postJson : GlobalVars.Instance.postForm;
                // An empty or whitespace reply skips all parsing, so the method returns isSuccess
                // false with an empty errMsg.
                string returnStr = ClientSynBusiness.ZMHttpRequestLoading(url, paramsDic, postDataStr, 10);
                if (!string.IsNullOrWhiteSpace(returnStr))
                {
                    // The cast requires a JSON object at the top level; an array or scalar reply
                    // throws, and the catch below turns that into errMsg.
                    JObject jsonResultParams = (JObject)JsonConvert.DeserializeObject(returnStr, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(jsonResultParams))
                    {
                        // isSuccess is set before the payload is read, so an exception during the
                        // deserializing below leaves it true while errMsg receives the exception
                        // message.
                        isSuccess = true;
                        if (jsonResultParams[GlobalVars.Instance.dataStr] != null && !string.IsNullOrWhiteSpace(jsonResultParams[GlobalVars.Instance.dataStr].ToString()))
                        {
                            // The header record under data.jkdDto is deserialized whole, and the
                            // three sub-lists are then read from inside that same node.
                            if (jsonResultParams[GlobalVars.Instance.dataStr][GlobalVars.Instance.jkdDtoStr] != null && !string.IsNullOrWhiteSpace(jsonResultParams[GlobalVars.Instance.dataStr][GlobalVars.Instance.jkdDtoStr].ToString()))
                            {
                                jkdDto = JsonConvert.DeserializeObject<t_sale_jkdDto>(jsonResultParams[GlobalVars.Instance.dataStr][GlobalVars.Instance.jkdDtoStr].ToString());
                                // The retireDetail list goes to handOverProTypeDtos, costomDetail
                                // to handOverProTypeDtosDish and typeDetail to
                                // handOverProTypeDtosDetail; each is read only when its key is
                                // present and non-blank.
                                if (jsonResultParams[GlobalVars.Instance.dataStr][GlobalVars.Instance.jkdDtoStr][GlobalVars.Instance.retireDetail] != null && !string.IsNullOrWhiteSpace(jsonResultParams[GlobalVars.Instance.dataStr][GlobalVars.Instance.jkdDtoStr][GlobalVars.Instance.retireDetail].ToString()))
                                {
                                    handOverProTypeDtos = JsonConvert.DeserializeObject<List<HandOverProTypeDto>>(jsonResultParams[GlobalVars.Instance.dataStr][GlobalVars.Instance.jkdDtoStr][GlobalVars.Instance.retireDetail].ToString());
                                }
                                if (jsonResultParams[GlobalVars.Instance.dataStr][GlobalVars.Instance.jkdDtoStr][GlobalVars.Instance.costomDetail] != null && !string.IsNullOrWhiteSpace(jsonResultParams[GlobalVars.Instance.dataStr][GlobalVars.Instance.jkdDtoStr][GlobalVars.Instance.costomDetail].ToString()))
                                {
                                    handOverProTypeDtosDish = JsonConvert.DeserializeObject<List<HandOverProTypeDto>>(jsonResultParams[GlobalVars.Instance.dataStr][GlobalVars.Instance.jkdDtoStr][GlobalVars.Instance.costomDetail].ToString());
                                }
                                if (jsonResultParams[GlobalVars.Instance.dataStr][GlobalVars.Instance.jkdDtoStr][GlobalVars.Instance.typeDetail] != null && !string.IsNullOrWhiteSpace(jsonResultParams[GlobalVars.Instance.dataStr][GlobalVars.Instance.jkdDtoStr][GlobalVars.Instance.typeDetail].ToString()))
                                {
                                    handOverProTypeDtosDetail = JsonConvert.DeserializeObject<List<HandOverProTypeDto>>(jsonResultParams[GlobalVars.Instance.dataStr][GlobalVars.Instance.jkdDtoStr][GlobalVars.Instance.typeDetail].ToString());
                                }
                            }
                            // The detail lines sit beside jkdDto under data, not inside it, and
                            // are read even when the header node is absent.
                            if (jsonResultParams[GlobalVars.Instance.dataStr][GlobalVars.Instance.jkDetailsStr] != null && !string.IsNullOrWhiteSpace(jsonResultParams[GlobalVars.Instance.dataStr][GlobalVars.Instance.jkDetailsStr].ToString()))
                            {
                                jkDetails = JsonConvert.DeserializeObject<List<t_sale_jkd_detailDto>>(jsonResultParams[GlobalVars.Instance.dataStr][GlobalVars.Instance.jkDetailsStr].ToString());
                            }
                        }
                    }
                    else
                    {
                        // On a server-reported failure the reply's message text becomes errMsg and
                        // no payload is read.
                        errMsg = jsonResultParams[GlobalVars.Instance.resultMsgStr].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                // Only the short message is returned to the caller, while the full exception text,
                // prefixed with errInfoStr, goes to the log file.
                errMsg = ex.Message;
                Log4NetService.NotesToFile(GlobalVars.Instance.errInfoStr + ex.ToString());
            }
            // The payloads are passed in this fixed order, and any of them may be null.
            return new BusinessResult(isSuccess, errMsg, jkdDto, jkDetails ,handOverProTypeDtos, handOverProTypeDtosDish, handOverProTypeDtosDetail);
        }
        #endregion

        #region 获取交接班方式
        /// <summary>
        /// 获取交接班方式
        /// </summary>
        public BusinessResult GetHandOverTypeSet(int type)
        {
            bool isSuccess = false;
            string errMsg = "";
            // This list starts empty rather than null, so a failed or blank reply still returns an
            // empty list.
            List<string> typeidLit = new List<string>();
            try
            {
                Dictionary<string, string> paramsDic = new Dictionary<string, string>();
                // Only this machine's number and the type, written as a decimal string, are sent.
                paramsDic.Add(GlobalVars.Instance.machnoStr, CommBusiness.GetMachNo());
                paramsDic.Add(GlobalVars.Instance.typeStr, type.ToString());
                string url = Constants.SERVER_URL + GlobalVars.Instance.handOverTypeUrl;
                string postDataStr = GlobalVars.Instance.postForm;
                string returnStr = ClientSynBusiness.ZMHttpRequestLoading(url, paramsDic, postDataStr, 10);
                if (!string.IsNullOrWhiteSpace(returnStr))
                {
                    JObject jsonResultParams = (JObject)JsonConvert.DeserializeObject(returnStr, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(jsonResultParams))
                    {
                        isSuccess = true;
                        if (jsonResultParams[GlobalVars.Instance.dataStr] != null && !string.IsNullOrWhiteSpace(jsonResultParams[GlobalVars.Instance.dataStr].ToString()))
                        {
                            // The data node is expected to be a JSON array of plain strings.
                            typeidLit = JsonConvert.DeserializeObject<List<string>>(jsonResultParams[GlobalVars.Instance.dataStr].ToString());
                        }
                    }
                    else
                    {
                        errMsg = jsonResultParams[GlobalVars.Instance.resultMsgStr].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                errMsg = ex.Message;
                Log4NetService.NotesToFile(GlobalVars.Instance.errInfoStr + ex.ToString());
            }
            return new BusinessResult(isSuccess, errMsg, typeidLit);
        }
        #endregion

        #region 修改交接班方式
        /// <summary>
        /// 修改交接班方式
        /// </summary>
        public BusinessResult SetHandOverTypeSet(int type, List<t_bi_typeDto> list)
        {
            bool isSuccess = false;
            string errMsg = "";
            // Each selected type is wrapped in its own one-key dictionary; two types with ids A
            // and B serialize to a JSON array of two objects, each holding its id under the
            // typeidStr key.
            List<Dictionary<string, string>> typeidLit = new List<Dictionary<string, string>>();
            // This loop runs before the try block, so a null list or any error here reaches the
            // caller instead of becoming errMsg.
            foreach (t_bi_typeDto tdto in list)
            {
                Dictionary<string, string> tmpDic = new Dictionary<string, string>();
                tmpDic.Add(GlobalVars.Instance.typeidStr, tdto.typeid);
                typeidLit.Add(tmpDic);
            }
            try
            {
                Dictionary<string, string> paramsDic = new Dictionary<string, string>();
                paramsDic.Add(GlobalVars.Instance.machnoStr, CommBusiness.GetMachNo());
                paramsDic.Add(GlobalVars.Instance.typeStr, type.ToString());
                // The JSON array text is nested inside a single form field rather than sent as a
                // JSON body.
                paramsDic.Add(GlobalVars.Instance.typeditStr, JsonConvert.SerializeObject(typeidLit));
                string url = Constants.SERVER_URL + GlobalVars.Instance.setHandOverTypeUrl;
                string postDataStr = GlobalVars.Instance.postForm;
                string returnStr = ClientSynBusiness.ZMHttpRequestLoading(url, paramsDic, postDataStr, 10);
                if (!string.IsNullOrWhiteSpace(returnStr))
                {
                    JObject jsonResultParams = (JObject)JsonConvert.DeserializeObject(returnStr, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(jsonResultParams))
                    {
                        // Success carries no payload; the caller only learns whether the server
                        // accepted the change.
                        isSuccess = true;
                    }
                    else
                    {
                        errMsg = jsonResultParams[GlobalVars.Instance.resultMsgStr].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                errMsg = ex.Message;
                Log4NetService.NotesToFile(GlobalVars.Instance.errInfoStr + ex.ToString());
            }
            return new BusinessResult(isSuccess, errMsg);
        }
        #endregion

        #region 新增交接记录
        /// <summary>
        /// 新增交接记录
        /// </summary>
        public BusinessResult HandOverAdd(t_sale_jkdDto jkdDto, List<t_sale_jkd_detailDto> jkdDetails)
        {
            bool isSuccess = false;
            string errMsg = "";
            try
            {
                Dictionary<string, string> paramsDic = new Dictionary<string, string>();
                // Header and detail lines are each serialized to JSON text and sent as two
                // separate parameter values.
                paramsDic.Add(GlobalVars.Instance.jkdDtoStr, JsonConvert.SerializeObject(jkdDto));
                paramsDic.Add(GlobalVars.Instance.jkdDtlDtoStr, JsonConvert.SerializeObject(jkdDetails));
                // When the accountrep_callflag parameter equals isOneStr, the isplugin key is
                // added with the isZeroStr value; otherwise the key is left out.
                if (CommBusiness.GetParameterValue(GlobalVars.Instance.accountrep_callflagStr, "") == GlobalVars.Instance.isOneStr)
                {
                    paramsDic.Add(GlobalVars.Instance.ispluginStr, GlobalVars.Instance.isZeroStr);
                }
                string url = Constants.SERVER_URL + GlobalVars.Instance.addHandOverUrl;
                // Unlike the type-setting calls, this request is posted as JSON.
                string postDataStr = GlobalVars.Instance.postJson;
                string returnStr = ClientSynBusiness.ZMHttpRequestLoading(url, paramsDic, postDataStr, 10);
                if (!string.IsNullOrWhiteSpace(returnStr))
                {
                    JObject jsonResultParams = (JObject)JsonConvert.DeserializeObject(returnStr, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(jsonResultParams))
                    {
                        isSuccess = true;
                    }
                    else
                    {
                        errMsg = jsonResultParams[GlobalVars.Instance.resultMsgStr].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                errMsg = ex.Message;
                Log4NetService.NotesToFile(GlobalVars.Instance.errInfoStr + ex.ToString());
            }
            return new BusinessResult(isSuccess, errMsg);
        }
        #endregion
        #region 获取交接记录
        public BusinessResult GetHandOverHistory()
        {
            bool isSuccess = false;
            string errMsg = "";
            // The history starts as an empty ObservableCollection, so failure returns an empty
            // collection rather than null.
            ObservableCollection<t_sale_jkdDto> jkdList = new ObservableCollection<t_sale_jkdDto>();
            try
            {
                Dictionary<string, string> paramsDic = new Dictionary<string, string>();
                // The history is requested by machine number alone.
                paramsDic.Add(GlobalVars.Instance.machnoStr, CommBusiness.GetMachNo());
                string url = Constants.SERVER_URL + GlobalVars.Instance.storageHandOverUrl;
                string postDataStr = GlobalVars.Instance.postForm;
                string returnStr = ClientSynBusiness.ZMHttpRequestLoading(url, paramsDic, postDataStr, 10);
                if (!string.IsNullOrWhiteSpace(returnStr))
                {
                    JObject jsonResultParams = (JObject)JsonConvert.DeserializeObject(returnStr, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(jsonResultParams))
                    {
                        isSuccess = true;
                        if (jsonResultParams[GlobalVars.Instance.dataStr] != null && !string.IsNullOrWhiteSpace(jsonResultParams[GlobalVars.Instance.dataStr].ToString()))
                        {
                            // The data node is deserialized straight into an ObservableCollection,
                            // keeping the same type as the empty default.
                            jkdList = JsonConvert.DeserializeObject<ObservableCollection<t_sale_jkdDto>>(jsonResultParams[GlobalVars.Instance.dataStr].ToString());
                        }
                    }
                    else
                    {
                        errMsg = jsonResultParams[GlobalVars.Instance.resultMsgStr].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                errMsg = ex.Message;
                Log4NetService.NotesToFile(GlobalVars.Instance.errInfoStr + ex.ToString());
            }
            return new BusinessResult(isSuccess, errMsg, jkdList);
        }
        #endregion

        #region 获取交接记录明细
        public BusinessResult GetHandOverDetailList(t_sale_jkdDto jkdDto)
        {
            bool isSuccess = false;
            string errMsg = "";
            // The detail list starts empty, so callers get an empty list rather than null when
            // nothing is found.
            List<t_sale_jkd_detailDto> jkdDetails = new List<t_sale_jkd_detailDto>();
            try
            {
                Dictionary<string, string> paramsDic = new Dictionary<string, string>();
                // A null record throws here, and the catch below reports it as errMsg.
                paramsDic.Add(GlobalVars.Instance.flowidStr, jkdDto.flowid);
                string url = Constants.SERVER_URL + GlobalVars.Instance.handOverFlowDetailUrl;
                // This call uses ZMHttpRequest with no encoding argument, unlike the other
                // methods, which pass postForm or postJson to ZMHttpRequestLoading.
                string returnStr = ClientSynBusiness.ZMHttpRequest(url, paramsDic, 10);
                if (!string.IsNullOrWhiteSpace(returnStr))
                {
                    JObject jsonResultParams = (JObject)JsonConvert.DeserializeObject(returnStr, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(jsonResultParams))
                    {
                        isSuccess = true;
                        // Both data and its jkdetailStr child must be present and non-blank; this
                        // key differs from the jkDetailsStr key read in GetHandOverData.
                        if (jsonResultParams[GlobalVars.Instance.dataStr] != null && !string.IsNullOrWhiteSpace(jsonResultParams[GlobalVars.Instance.dataStr].ToString()) && jsonResultParams[GlobalVars.Instance.dataStr][GlobalVars.Instance.jkdetailStr] != null && !string.IsNullOrWhiteSpace(jsonResultParams[GlobalVars.Instance.dataStr][GlobalVars.Instance.jkdetailStr].ToString()))
                        {
                            jkdDetails = JsonConvert.DeserializeObject<List<t_sale_jkd_detailDto>>(jsonResultParams[GlobalVars.Instance.dataStr][GlobalVars.Instance.jkdetailStr].ToString());
                        }
                    }
                    else
                    {
                        // A server-reported failure leaves the empty detail list and returns the
                        // server's message.
                        errMsg = jsonResultParams[GlobalVars.Instance.resultMsgStr].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                errMsg = ex.Message;
                Log4NetService.NotesToFile(GlobalVars.Instance.errInfoStr + ex.ToString());
            }
            return new BusinessResult(isSuccess, errMsg, jkdDetails);
        }
        #endregion
    }
}
