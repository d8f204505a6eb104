/*
 * Loads open-sale dishes from the store server in three ways: for one sale by saleid, for all
 * sales merged under a union table, and for a table by tableid. Each method posts a single form
 * field, parses the JSON reply and uses the server's success flag as the result. It returns the
 * parsed master data and dish list inside a BusinessResult, and missing sections leave their slots
 * null. Exceptions are logged and become a failed result carrying the exception message.
 */
using System.Collections.Generic;
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IWebApiBusiness;
using Models.DtoModels;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using SeviceLayer;

namespace ComBusinessLayer.WebApiBusiness
{
    #region ApiSaleDetailTmpBusiness - 加载台位菜品

    /// <summary>
    /// 加载台位菜品业务实现
    /// </summary>
    public class ApiSaleDetailTmpBusiness : IApiSaleDetailTmpBusiness
    {
        /// <summary>
        /// 查询明细（查看序号用）
        /// </summary>
        /// <param name="tableMaster"></param>
        /// <returns></returns>
        public BusinessResult GetDetailList(tableMasterTmpDto tableMaster, bool showLoading = false)
        {
            bool success = false;
            string message = "";
            List<t_sale_detail_tmpDto> detailList = null;
            try
            {
                Dictionary<string, string> dict = new Dictionary<string, string>();
                // tableMaster.tmp must already be set, since only its saleid is sent.
                dict.Add("saleid", tableMaster.tmp.saleid);
                string url = Constants.SERVER_URL + "Api/GetTmpDetail";
                string result = "";
                // showLoading picks the helper that takes a loading text. Both branches use the
                // same URL and fields.
                if (showLoading)
                {
                    result = ClientSynBusiness.ZMHttpRequestLoading(url, dict, "正在加载菜品中..请稍后", 10);
                }
                else
                {
                    result = ClientSynBusiness.ZMHttpRequest(url, dict, 10);
                }
                // An empty response gives success false with an empty message.
                if (!string.IsNullOrWhiteSpace(result))
                {
                    var resultObj = JsonConvert.DeserializeObject<JObject>(result, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(resultObj))
                    {
                        success = true;
                        if (resultObj["data"] != null && !string.IsNullOrWhiteSpace(resultObj["data"].ToString()))
                        {
                            // The caller's tableMaster is changed in place: its tmp is replaced by
                            // the master from the server, so the object returned below carries the
                            // fresh master.
                            tableMaster.tmp = JsonConvert.DeserializeObject<t_sale_master_tmpDto>(resultObj["data"].ToString());
                            // Dishes are nested in the master JSON under details. When they are
                            // absent, the list stays null while the master is still replaced.
                            if (resultObj["data"]["details"] != null && !string.IsNullOrWhiteSpace(resultObj["data"]["details"].ToString()))
                            {
                                detailList = JsonConvert.DeserializeObject<List<t_sale_detail_tmpDto>>(resultObj["data"]["details"].ToString());
                            }
                        }
                    }
                    else
                    {
                        message = resultObj["message"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                message = ex.Message;
                Log4NetService.NotesToFile("加载菜品信息出错：" + ex.ToString());
            }
            // The payload is a two-element array: the updated tableMaster first, then the dish
            // list.
            return new BusinessResult(success, message, new object[] { tableMaster, detailList });
        }

        /// <summary>
        /// 查看合并后父台的明细（查看序号用）
        /// </summary>
        /// <param name="tableMaster"></param>
        /// <returns></returns>
        public BusinessResult GetUnionALLDetailList(tableMasterTmpDto tableMaster)
        {
            bool success = false;
            string message = "";
            List<t_sale_detail_tmpDto> detailList = null;
            List<t_sale_master_tmpDto> lstSale = null;
            try
            {
                Dictionary<string, string> dict = new Dictionary<string, string>();
                // Only the union table id is sent, so every sale merged under it is loaded
                // together.
                dict.Add("unitableid", tableMaster.tmp.unitableid);
                string result = ClientSynBusiness.ZMHttpRequestLoading(Constants.SERVER_URL + "Api/GetUnionTmpAllDetail", dict, "正在加载菜品中..请稍后", 10);
                if (!string.IsNullOrWhiteSpace(result))
                {
                    var resultObj = JsonConvert.DeserializeObject<JObject>(result, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(resultObj))
                    {
                        success = true;
                        // data holds the combined dish list of all merged sales.
                        if (resultObj["data"] != null && !string.IsNullOrWhiteSpace(resultObj["data"].ToString()))
                        {
                            detailList = JsonConvert.DeserializeObject<List<t_sale_detail_tmpDto>>(resultObj["data"].ToString());
                        }
                        // unitableMaster holds their master records. It is parsed independently of
                        // data, so either one may be null even on success.
                        if (resultObj["unitableMaster"] != null && !string.IsNullOrWhiteSpace(resultObj["unitableMaster"].ToString()))
                        {
                            lstSale = JsonConvert.DeserializeObject<List<t_sale_master_tmpDto>>(resultObj["unitableMaster"].ToString());
                        }
                    }
                    else
                    {
                        message = resultObj["message"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                message = ex.Message;
                Log4NetService.NotesToFile("加载菜品信息出错：" + ex.ToString());
            }
            // The payload order is masters first, then dishes.
            return new BusinessResult(success, message, new object[] { lstSale, detailList });
        }

        /// <summary>
        /// 加载非台位菜品
        /// </summary>
        /// <param name="tableid"></param>
        /// <returns></returns>
        public BusinessResult GetTableDetailList(string tableid)
        {
            bool success = false;
            string message = "";
            List<t_sale_detail_tmpDto> detailList = null;
            t_sale_master_tmpDto saleMaster = null;
            try
            {
                Dictionary<string, string> dict = new Dictionary<string, string>();
                dict.Add("tableid", tableid);
                // This request uses the helper without a loading text.
                string result = ClientSynBusiness.ZMHttpRequest(Constants.SERVER_URL + "Api/GetTableTmpDetail", dict, 10);
                if (!string.IsNullOrWhiteSpace(result))
                {
                    var resultObj = JsonConvert.DeserializeObject<JObject>(result, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(resultObj))
                    {
                        success = true;
                        // Here the master sits under data.saleMaster and its dishes under
                        // saleMaster.details. When no master comes back, both stay null but the
                        // call still reports success.
                        if (resultObj["data"] is JObject && resultObj["data"]["saleMaster"] != null && !string.IsNullOrWhiteSpace(resultObj["data"]["saleMaster"].ToString()))
                        {
                            saleMaster = JsonConvert.DeserializeObject<t_sale_master_tmpDto>(resultObj["data"]["saleMaster"].ToString());
                            if (resultObj["data"]["saleMaster"]["details"] != null && !string.IsNullOrWhiteSpace(resultObj["data"]["saleMaster"]["details"].ToString()))
                            {
                                detailList = JsonConvert.DeserializeObject<List<t_sale_detail_tmpDto>>(resultObj["data"]["saleMaster"]["details"].ToString());
                            }
                        }
                    }
                    else
                    {
                        message = resultObj["message"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                message = ex.Message;
                Log4NetService.NotesToFile("加载菜品信息出错：" + ex.ToString());
            }
            // Unlike the other two methods, the master and dish list are passed as separate
            // arguments rather than as one array.
            return new BusinessResult(success, message, saleMaster, detailList);
        }
    }
    #endregion
}
