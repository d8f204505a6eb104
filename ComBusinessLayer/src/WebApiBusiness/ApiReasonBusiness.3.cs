/*
 * Manages reason types and reason entries on the server: it reads the type list and the reasons of
 * one type, and it adds, updates and deletes single reasons. Each method fills a parameter map
 * from its argument, sends it to its own path, parses the reply as a JSON object and checks it
 * with ClientSynBusiness.isSuccess. On success the methods return from inside the try, with the
 * parsed list for the two reads. A blank reply, a server failure or a caught exception falls
 * through to a final BusinessResult with no data, whose message is the server's text or the
 * exception's.
 */
using ComBusinessLayer.IWebApiBusiness;
using Models;
using Models.DtoModels;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SeviceLayer;
using SeviceLayer.PubicClass;
using System;
using System.Collections.Generic;
using System.Security.Policy;
using static ClientSynBusiness;
using static ComBusinessLayer.BaseBusiness.Constants;

namespace ComBusinessLayer.WebApiBusiness
{
    public class ApiReasonBusiness : IApiReasonBusiness
    {
        /// <summary>
        /// 获取原因类型列表
        /// </summary>
        /// <returns></returns>
        public BusinessResult GetReasonTypeList()
        {
            bool isSuccess = false;
            string msg = "";
            List<t_bi_reason_typeDto> reasonTypeList = null;//原因类型列表
            try
            {
                // The type list takes no filter, so an empty map is sent; this is the only method
                // here that uses the loading helper, with its own loading text.
                Dictionary<string, string> paramater = new Dictionary<string, string>();
                string strResult = ZMHttpRequestLoading(SERVER_URL + PATH_REASON_TYPELIST, paramater, "正在获取类型");
                if (!string.IsNullOrWhiteSpace(strResult))
                {
                    var serverInfo = (JObject)JsonConvert.DeserializeObject(strResult, JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(serverInfo))
                    {
                        isSuccess = true;
                        // If the root node is missing or blank, the call still succeeds but
                        // returns a null list.
                        if (serverInfo[JSON_KEY_RESULT][JSON_KEY_RESULT_ROOT] != null && !string.IsNullOrWhiteSpace(serverInfo[JSON_KEY_RESULT][JSON_KEY_RESULT_ROOT].ToString()))
                        {
                            reasonTypeList = JsonConvert.DeserializeObject<List<t_bi_reason_typeDto>>(serverInfo[JSON_KEY_RESULT][JSON_KEY_RESULT_ROOT].ToString());
                        }
                        // The early return is the only path that carries the list; every other
                        // path ends at the data-less result below.
                        return new BusinessResult(isSuccess, msg, reasonTypeList);
                    }
                    else
                    {
                        // A failure reply without the message key makes this ToString throw, so
                        // msg becomes the exception text instead.
                        msg = serverInfo[JSON_KEY_MSG].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                msg = ex.Message;
                Log4NetService.NotesToFile("获取原因类型列表=" + ex.ToString());
            }

            // Reached only when success was not returned above, so it never carries a list.
            return new BusinessResult(isSuccess, msg);
        }

        /// <summary>
        /// 修改原因类型名称
        /// </summary>
        /// <returns></returns>
        public BusinessResult UpdateReasonInfo(t_bi_reason_infoDto info)
        {
            bool isSuccess = false;
            string msg = "";
            try
            {
                Dictionary<string, string> paramater = new Dictionary<string, string>();
                // The id is sent under the literal key ID from nameof, while its value is read
                // from info.id; update and delete send the same three fields.
                paramater.Add(nameof(t_bi_reason_infoDto.value), info.value);
                paramater.Add(nameof(t_bi_reason_infoDto.code), info.code);
                paramater.Add(nameof(t_bi_reason_infoDto.ID), info.id.ToString());
                // Update, add, delete and the reason list use the plain helper with 0 as the last
                // argument, unlike the 10 passed by the warning calls.
                string strResult = ZMHttpRequest(SERVER_URL + PATH_REASON_UPDATEREASONINFO, paramater, 0);
                if (!string.IsNullOrWhiteSpace(strResult))
                {
                    var serverInfo = (JObject)JsonConvert.DeserializeObject(strResult, JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(serverInfo))
                    {
                        isSuccess = true;
                        return new BusinessResult(isSuccess, msg);
                    }
                    else
                    {
                        msg = serverInfo[JSON_KEY_MSG].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                msg = ex.Message;
                Log4NetService.NotesToFile("修改原因类型名称=" + ex.ToString());
            }

            return new BusinessResult(isSuccess, msg);
        }

        /// <summary>
        /// 添加原因信息
        /// </summary>
        /// <returns></returns>
        public BusinessResult AddReasonInfo(t_bi_reason_infoDto info)
        {
            bool isSuccess = false;
            string msg = "";
            try
            {
                Dictionary<string, string> paramater = new Dictionary<string, string>();
                paramater.Add(nameof(t_bi_reason_infoDto.value), info.value);
                // Adding sends only the text and the owning type id; no id or code is sent, unlike
                // update and delete.
                paramater.Add(nameof(t_bi_reason_infoDto.typeid), info.typeid);
                string strResult = ZMHttpRequest(SERVER_URL + PATH_REASON_ADDREASONINFO, paramater, 0);
                if (!string.IsNullOrWhiteSpace(strResult))
                {
                    var serverInfo = (JObject)JsonConvert.DeserializeObject(strResult, JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(serverInfo))
                    {
                        isSuccess = true;
                        return new BusinessResult(isSuccess, msg);
                    }
                    else
                    {
                        // A failure reply passes the server text through; a reply without that key
                        // throws and ends in the catch below.
                        msg = serverInfo[JSON_KEY_MSG].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                msg = ex.Message;
                Log4NetService.NotesToFile("添加原因信息=" + ex.ToString());
            }

            return new BusinessResult(isSuccess, msg);
        }

        /// <summary>
        /// 删除原因类型信息
        /// </summary>
        /// <returns></returns>
        public BusinessResult DeleteReasonInfo(t_bi_reason_infoDto info)
        {
            bool isSuccess = false;
            string msg = "";
            try
            {
                Dictionary<string, string> paramater = new Dictionary<string, string>();
                paramater.Add(nameof(t_bi_reason_infoDto.value), info.value);
                paramater.Add(nameof(t_bi_reason_infoDto.code), info.code);
                // Sends exactly the fields of UpdateReasonInfo, so only the path selects deletion
                // over update.
                paramater.Add(nameof(t_bi_reason_infoDto.ID), info.id.ToString());
                string strResult = ZMHttpRequest(SERVER_URL + PATH_REASON_DELETEREASONINFO, paramater, 0);
                if (!string.IsNullOrWhiteSpace(strResult))
                {
                    var serverInfo = (JObject)JsonConvert.DeserializeObject(strResult, JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(serverInfo))
                    {
                        isSuccess = true;
                        return new BusinessResult(isSuccess, msg);
                    }
                    else
                    {
                        msg = serverInfo[JSON_KEY_MSG].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                msg = ex.Message;
                Log4NetService.NotesToFile("删除原因类型信息=" + ex.ToString());
            }

            return new BusinessResult(isSuccess, msg);
        }

        /// <summary>
        /// 获取原因列表
        /// </summary>
        /// <param name="typeid">类型id</param>
        /// <returns></returns>
        public BusinessResult GetReasonList(string typeid)
        {
            bool isSuccess = false;
            string msg = "";
            List<t_bi_reason_infoDto> reasonInfoList = null;//原因信息列表
            try
            {
                Dictionary<string, string> paramater = new Dictionary<string, string>();
                // The type id goes under the key ID taken from t_bi_reason_typeDto, and ispage and
                // sidx are fixed to "0" and "Id", so every call sends the same paging and sorting
                // values.
                paramater.Add(nameof(t_bi_reason_typeDto.ID), typeid);
                paramater.Add(nameof(ComReq.ispage), "0");
                paramater.Add(nameof(ComReq.sidx), "Id");
                string strResult = ZMHttpRequest(SERVER_URL + PATH_REASON_INFOLIST, paramater, 0);
                if (!string.IsNullOrWhiteSpace(strResult))
                {
                    var serverInfo = (JObject)JsonConvert.DeserializeObject(strResult, JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(serverInfo))
                    {
                        isSuccess = true;
                        if (serverInfo[JSON_KEY_RESULT][JSON_KEY_RESULT_ROOT] != null && !string.IsNullOrWhiteSpace(serverInfo[JSON_KEY_RESULT][JSON_KEY_RESULT_ROOT].ToString()))
                        {
                            // Parsed only when the root node is present and non-blank; otherwise
                            // the successful result carries a null list.
                            reasonInfoList = JsonConvert.DeserializeObject<List<t_bi_reason_infoDto>>(serverInfo[JSON_KEY_RESULT][JSON_KEY_RESULT_ROOT].ToString());
                        }
                        return new BusinessResult(isSuccess, msg, reasonInfoList);
                    }
                    else
                    {
                        msg = serverInfo[JSON_KEY_MSG].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                msg = ex.Message;
                // The log gets the full exception, and the caller gets only its message with a
                // false flag.
                Log4NetService.NotesToFile("获取原因列表=" + ex.ToString());
            }

            return new BusinessResult(isSuccess, msg);
        }
    }
}
