/*
 * Wraps three server calls for product warnings: a query that returns the warning rows for one
 * product and spec, and a delete and an update that each post a list of warning records. Each
 * method builds a string-keyed parameter map and picks one of two request helpers by its
 * isShowLoading flag. It then parses the reply as a JSON object and checks it with
 * ClientSynBusiness.isSuccess. No state is kept between calls, so they can run in any order. Every
 * outcome, including a caught and logged exception, comes back as a BusinessResult with a success
 * flag, a message and, for the query, the row list.
 */
using ComBusinessLayer.IWebApiBusiness;
using Models.DtoModels;
using Models.ProductWarnModels;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SeviceLayer;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using static ClientSynBusiness;
using static ComBusinessLayer.BaseBusiness.Constants;

namespace ComBusinessLayer.WebApiBusiness
{
    public class ApiProductWarnBusiness : IApiProductWarnBusiness
    {
        /// <summary>
        /// 获取产品与商品预警
        /// </summary>
        /// <param name="warnfindListParam"></param>
        /// <returns></returns>
        public BusinessResult warnfindList(warnfindListDto warnfindListParam, bool isShowLoading = false)
        {
            // The result starts as a failure with empty text; a blank reply changes neither value,
            // so the caller then gets false with an empty message.
            bool isSuccess = false;//是否成功
            string msg = "";
            // Stays null unless the server reports success and sends a non-blank root node, and it
            // is returned as-is on every path, so callers must handle a null list.
            ObservableCollection<t_sale_detail_tmpDto> warnfindList = null;//预警数据
            try
            {

                #region 网络请求

                // Keys come from nameof, so each one equals the DTO property name (productid,
                // specid, is_page, page, pagesize); the values are passed through as strings
                // without any checks.
                Dictionary<string, string> paramater = new Dictionary<string, string>();
                paramater.Add(nameof(warnfindListDto.productid), warnfindListParam.productid);//产品Id
                paramater.Add(nameof(warnfindListDto.specid), warnfindListParam.specid);//规格Id
                paramater.Add(nameof(warnfindListDto.is_page), warnfindListParam.is_page);//n否分页 0不分页 1分页>”0”
                paramater.Add(nameof(warnfindListDto.page), warnfindListParam.page);//页码
                paramater.Add(nameof(warnfindListDto.pagesize), warnfindListParam.pagesize);//每页数量
                string strUrl = SERVER_URL + PATH_WARNFINDLIST;
                string result = "";
                // The flag only picks the helper: the plain one called with the extra argument 10,
                // or the loading one called with just the URL and the parameters.
                if (!isShowLoading)
                {
                    result = ZMHttpRequest(strUrl, paramater, 10);
                }
                else
                {
                    result = ZMHttpRequestLoading(strUrl, paramater);
                }

                #endregion

                #region 结果处理

                if (!string.IsNullOrWhiteSpace(result))
                {
                    // The cast needs the reply to be a JSON object; an array or a bare value makes
                    // it throw, and the catch below turns that into msg.
                    var serverInfo = (JObject)JsonConvert.DeserializeObject(result, JsonSeriSetting);

                    if (ClientSynBusiness.isSuccess(serverInfo))
                    {
                        // Success is set before the data is read, and the result node is tested
                        // before its root child is indexed, so a success reply with no result or a
                        // blank root still returns true with a null list.
                        isSuccess = true;
                        //解析返回的表格数据
                        if (serverInfo[JSON_KEY_RESULT] != null && !string.IsNullOrWhiteSpace(serverInfo[JSON_KEY_RESULT].ToString()) && serverInfo[JSON_KEY_RESULT][JSON_KEY_RESULT_ROOT] != null && !string.IsNullOrWhiteSpace(serverInfo[JSON_KEY_RESULT][JSON_KEY_RESULT_ROOT].ToString()))
                        {
                            warnfindList = JsonConvert.DeserializeObject<ObservableCollection<t_sale_detail_tmpDto>>(serverInfo[JSON_KEY_RESULT][JSON_KEY_RESULT_ROOT].ToString());
                        }

                        if (warnfindList != null)
                        {
                            // Every returned row gets productwarnflag set to 1; for example, a
                            // three-row reply comes back as three rows that are all flagged 1,
                            // while a null list skips the loop.
                            foreach (var item in warnfindList)
                            {
                                item.productwarnflag = 1;//显示禁售消息
                            }
                        }

                    }
                    else
                    {
                        // If a failure reply has no message key, this ToString throws, and the
                        // catch then replaces msg with the exception text.
                        msg = serverInfo[JSON_KEY_MSG].ToString();
                    }
                }
                #endregion
            }
            catch (Exception ex)
            {
                msg = ex.Message;
                // Only the full exception text goes to the log file; the caller sees just
                // ex.Message.
                Log4NetService.NotesToFile("获取产品与商品预警=" + ex.ToString());
            }

            return new BusinessResult(isSuccess, msg, warnfindList);
        }

        /// <summary>
        /// 删除预警产品信息
        /// </summary>
        /// <returns></returns>
        public BusinessResult delWarnPro(List<t_productwarn_detail_tmpDto> WarnProList, bool isShowLoading = false)
        {
            bool isSuccess = false;//是否成功
            string msg = "";
            try
            {

                #region 网络请求

                Dictionary<string, string> paramater = new Dictionary<string, string>();
                // The whole list is serialized into one JSON array and sent under the single key
                // productid, so for two records the server receives one parameter that holds an
                // array of two objects, not two ids.
                paramater.Add(nameof(t_productwarn_detail_tmpDto.productid), JsonConvert.SerializeObject(WarnProList));
                string strUrl = SERVER_URL + PATH_WARNPRODEL;
                string result = "";
                if (!isShowLoading)
                {
                    result = ZMHttpRequest(strUrl, paramater, 10);
                }
                else
                {
                    result = ZMHttpRequestLoading(strUrl, paramater);
                }

                #endregion

                #region 结果处理

                // Deletion reports only success or the server message; no data is returned.
                if (!string.IsNullOrWhiteSpace(result))
                {
                    var serverInfo = (JObject)JsonConvert.DeserializeObject(result, JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(serverInfo))
                    {
                        isSuccess = true;
                    }
                    else
                    {
                        msg = serverInfo[JSON_KEY_MSG].ToString();
                    }
                }
                #endregion
            }
            catch (Exception ex)
            {
                msg = ex.Message;
                Log4NetService.NotesToFile("删除预警产品信息=" + ex.ToString());
            }

            return new BusinessResult(isSuccess, msg);
        }

        /// <summary>
        /// 终端销售修改预警信息
        /// </summary>
        /// <param name="WarnProList"></param>
        /// <param name="isShowLoading"></param>
        /// <returns></returns>
        public BusinessResult updateWarnPro(List<t_productwarn_detail_tmpDto> WarnProList, bool isShowLoading = false)
        {
            bool isSuccess = false;//是否成功
            string msg = "";
            try
            {

                #region 网络请求

                Dictionary<string, string> paramater = new Dictionary<string, string>();
                // The payload has the same shape as in delWarnPro, so only the path tells the
                // server whether this is an update or a delete.
                paramater.Add(nameof(t_productwarn_detail_tmpDto.productid), JsonConvert.SerializeObject(WarnProList));
                string strUrl = SERVER_URL + PATH_WARNPROUPDATE;
                string result = "";
                if (!isShowLoading)
                {
                    result = ZMHttpRequest(strUrl, paramater, 10);
                }
                else
                {
                    result = ZMHttpRequestLoading(strUrl, paramater);
                }

                #endregion

                #region 结果处理

                if (!string.IsNullOrWhiteSpace(result))
                {
                    var serverInfo = (JObject)JsonConvert.DeserializeObject(result, JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(serverInfo))
                    {
                        isSuccess = true;
                    }
                    else
                    {
                        msg = serverInfo[JSON_KEY_MSG].ToString();
                    }
                }
                #endregion
            }
            catch (Exception ex)
            {
                msg = ex.Message;
                Log4NetService.NotesToFile("终端销售修改预警信息=" + ex.ToString());
            }

            return new BusinessResult(isSuccess, msg);
        }
    }
}
