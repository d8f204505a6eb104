/*
 * Fetches the detail rows of a temporary sale from the server and turns the JSON reply into DTOs.
 * Each method sends a one-key parameter dictionary to a path under Constants.SERVER_URL through
 * ClientSynBusiness, passing 10 as the last argument. It parses the reply into a JObject and tests
 * it with ClientSynBusiness.isSuccess. On success it reads a master and a detail list from the
 * reply, and on failure it copies the errmsg field. Exceptions are logged through Log4NetService,
 * and their message becomes the error text. Every method returns a BusinessResult holding the
 * success flag, the message, a master object and the detail list.
 */
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IWebApiBusiness;
using Models.CommonClassModels;
using Models.Constants;
using Models.DtoModels;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SeviceLayer;
using System;
using System.Collections.Generic;

namespace ComBusinessLayer.WebApiBusiness
{
    /// <summary>
    /// Keeps no fields, so the three methods share no state and can be called in any order.
    /// </summary>
    public class ApiSaleDetailTmpBusiness : IApiSaleDetailTmpBusiness
    {

        #region 获取台位或订单的菜品列表
        /// <summary>
        /// 获取台位或订单的菜品列表
        /// </summary>
        /// <param name="tableMaster"></param>
        /// <param name="showLoading"></param>
        /// <returns></returns>
        public BusinessResult GetDetailList(tableMasterTmpDto tableMaster, bool showLoading = false)
        {
            // isSuccess starts false, so a blank or whitespace reply returns failure with an empty
            // errMsg and a null list.
            bool isSuccess = false;
            string errMsg = "";
            List<t_sale_detail_tmpDto> retList = null;
            try
            {
                Dictionary<string, string> requestParam = new Dictionary<string, string>();

                //当前的订单saleid
                requestParam.Add("saleid", tableMaster.tmp.saleid);

                string url = Constants.SERVER_URL + "SaleDetailTmp/GetDetailList";
                string httpResult = "";
                // showLoading picks ZMHttpRequestLoading, which is also given a caption string;
                // otherwise the plain ZMHttpRequest overload is used with the same url, parameters
                // and 10.
                if (showLoading)
                {
                    httpResult = ClientSynBusiness.ZMHttpRequestLoading(url, requestParam, "获取台位明细菜品列表", 10);
                }
                else
                {
                    httpResult = ClientSynBusiness.ZMHttpRequest(url, requestParam, 10);
                }

                if (!string.IsNullOrWhiteSpace(httpResult))
                {
                    JObject jsonObj = (JObject)JsonConvert.DeserializeObject(httpResult, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(jsonObj))
                    {
                        isSuccess = true;

                        // A successful reply with no data, or with blank data, still counts as
                        // success but leaves tmp unchanged and the list null.
                        if (jsonObj[CommandKey.data] != null && !string.IsNullOrWhiteSpace(jsonObj[CommandKey.data].ToString()))
                        {
                            // Replaces tmp on the caller's own tableMaster, so the caller sees the
                            // refreshed master even before reading the result; detailList is then
                            // read from the same data object.
                            tableMaster.tmp = JsonConvert.DeserializeObject<t_sale_master_tmpDto>(jsonObj[CommandKey.data].ToString());

                            if (jsonObj[CommandKey.data]["detailList"] != null &&
                                !string.IsNullOrWhiteSpace(jsonObj[CommandKey.data]["detailList"].ToString()))
                            {
                                retList = JsonConvert.DeserializeObject<List<t_sale_detail_tmpDto>>(jsonObj[CommandKey.data]["detailList"].ToString());
                            }
                        }
                    }
                    else
                    {
                        // If the reply has no errmsg field, this ToString throws, and the catch
                        // turns that exception into the error message instead.
                        errMsg = jsonObj[CommandKey.errmsg].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                errMsg = ex.Message;
                Log4NetService.NotesToFile("Client ApiSaleDetailTmpBusiness.GetDetailList" + ex.ToString());
            }

            // The object slot holds the same tableMaster instance that was passed in, possibly
            // with tmp replaced.
            return new BusinessResult(isSuccess, errMsg, tableMaster, retList);
        }
        #endregion

        #region 获取合并的台位菜品列表
        /// <summary>
        /// 获取合并的台位菜品列表
        /// </summary>
        /// <param name="tableMaster"></param>
        /// <returns></returns>
        public BusinessResult GetUnionALLDetailList(tableMasterTmpDto tableMaster)
        {
            // Unlike GetDetailList, this method sends unitableid and always uses the loading
            // request. Here data is expected to be the detail array itself.
            bool isSuccess = false;
            string errMsg = "";
            List<t_sale_detail_tmpDto> retList = null;
            List<t_sale_master_tmpDto> retList2 = null;
            try
            {
                Dictionary<string, string> requestParam = new Dictionary<string, string>();

                //当前的订单saleid
                requestParam.Add("unitableid", tableMaster.tmp.unitableid);

                string httpResult = ClientSynBusiness.ZMHttpRequestLoading(Constants.SERVER_URL + "SaleDetailTmp/GetUnionALLDetailList", requestParam, "获取合并明细菜品列表", 10);
                if (!string.IsNullOrWhiteSpace(httpResult))
                {
                    JObject jsonObj = (JObject)JsonConvert.DeserializeObject(httpResult, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(jsonObj))
                    {
                        isSuccess = true;

                        if (jsonObj[CommandKey.data] != null && !string.IsNullOrWhiteSpace(jsonObj[CommandKey.data].ToString()))
                        {
                            // Deserializes data straight into a detail list, whereas the other two
                            // methods look for a nested detailList key.
                            retList = JsonConvert.DeserializeObject<List<t_sale_detail_tmpDto>>(jsonObj[CommandKey.data].ToString());
                        }

                        // subSaleMasters is read from the top level of the reply, as a sibling of
                        // data, not from inside it; either list may stay null while isSuccess is
                        // true.
                        if (jsonObj["subSaleMasters"] != null && !string.IsNullOrWhiteSpace(jsonObj["subSaleMasters"].ToString()))
                        {
                            retList2 = JsonConvert.DeserializeObject<List<t_sale_master_tmpDto>>(jsonObj["subSaleMasters"].ToString());
                        }
                    }
                    else
                    {
                        errMsg = jsonObj[CommandKey.errmsg].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                errMsg = ex.Message;
                Log4NetService.NotesToFile("Client ApiSaleDetailTmpBusiness.GetUnionALLDetailList" + ex.ToString());
            }

            // The list of sub masters fills the object slot that the other methods use for a
            // single master, so callers must cast it to a list here.
            return new BusinessResult(isSuccess, errMsg, retList2, retList);
        }
        #endregion

        #region 获取当前台位的菜品列表
        /// <summary>
        /// 获取当前台位的菜品列表
        /// </summary>
        /// <param name="tableid"></param>
        /// <returns></returns>
        public BusinessResult GetTableDetailList(string tableid)
        {
            // Takes a bare tableid, needs no master object, and never shows the loading request.
            bool isSuccess = false;
            string errMsg = "";
            List<t_sale_detail_tmpDto> retList = null;
            t_sale_master_tmpDto retMaster = null;
            try
            {
                Dictionary<string, string> requestParam = new Dictionary<string, string>();

                //当前的台位tableid
                requestParam.Add("tableid", tableid);

                string url = Constants.SERVER_URL + "SaleDetailTmp/GetTableDetailList";
                string httpResult = "";

                httpResult = ClientSynBusiness.ZMHttpRequest(url, requestParam, 10);

                if (!string.IsNullOrWhiteSpace(httpResult))
                {
                    JObject jsonObj = (JObject)JsonConvert.DeserializeObject(httpResult, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(jsonObj))
                    {
                        isSuccess = true;

                        // Both data and its t_sale_master_tmpModelToJson key must be present and
                        // non-blank; otherwise the call succeeds with a null master and a null
                        // list.
                        if (jsonObj[CommandKey.data] != null && !string.IsNullOrWhiteSpace(jsonObj[CommandKey.data].ToString()) &&
                            jsonObj[CommandKey.data]["t_sale_master_tmpModelToJson"] != null && !string.IsNullOrWhiteSpace(jsonObj[CommandKey.data]["t_sale_master_tmpModelToJson"].ToString()))
                        {
                            // Builds a new master object instead of changing anything the caller
                            // holds, unlike GetDetailList.
                            retMaster = JsonConvert.DeserializeObject<t_sale_master_tmpDto>(jsonObj[CommandKey.data]["t_sale_master_tmpModelToJson"].ToString());

                            if (jsonObj[CommandKey.data]["t_sale_master_tmpModelToJson"]["detailList"] != null &&
                                !string.IsNullOrWhiteSpace(jsonObj[CommandKey.data]["t_sale_master_tmpModelToJson"]["detailList"].ToString()))
                            {
                                // The details are nested one level deeper here, under data, then
                                // t_sale_master_tmpModelToJson, then detailList.
                                retList = JsonConvert.DeserializeObject<List<t_sale_detail_tmpDto>>(jsonObj[CommandKey.data]["t_sale_master_tmpModelToJson"]["detailList"].ToString());
                            }
                        }
                    }
                    else
                    {
                        errMsg = jsonObj[CommandKey.errmsg].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                errMsg = ex.Message;
                Log4NetService.NotesToFile("Client ApiSaleDetailTmpBusiness.GetTableDetailList" + ex.ToString());
            }

            // Returns the newly built master, or null, together with the detail list.
            return new BusinessResult(isSuccess, errMsg, retMaster, retList);
        }
        #endregion
    }
}
