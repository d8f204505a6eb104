/*
 * Loads held orders from the shop server in three shapes: a sale's master and details by saleid, a
 * joined table's detail lines plus its other tables, and the open order of a single table. Each
 * method posts form fields to a SyncData endpoint, checks the JSON reply with
 * ClientSynBusiness.isSuccess, and deserializes named sub-objects. Failures come back as a false
 * BusinessResult carrying the server's message or an exception message. The layout of the returned
 * data differs between methods, so callers must unpack each one by its own shape.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IWebApiBusiness;
using Models.ClientModels;
using Models.DtoModels;
using Newtonsoft.Json.Linq;
using SeviceLayer;

namespace ComBusinessLayer.WebApiBusiness
{
    public class ApiSaleDetailTmpBusiness : IApiSaleDetailTmpBusiness
    {
        #region 接口读取提交的saleid的数据结果
        /// <summary>
        /// The caller's tableMaster is updated in place. Its tmp is read for the saleid and then
        /// replaced by the server's tableorder, so the caller's reference holds the fresh master
        /// even before the result is unpacked.
        /// </summary>
        public BusinessResult GetDetailList(tableMasterTmpDto tableMaster, bool showLoading = false)
        {
            bool bl = false;
            string message = "";
            List<t_sale_detail_tmpDto> detaillist = null;
            try
            {
                Dictionary<string, string> dic = new Dictionary<string, string>();
                dic.Add("saleid", tableMaster.tmp.saleid);
                string url = Constants.SERVER_URL + "/SyncData/GetSaleTmpOrder";
                string ret = "";
                // With showLoading set, the loading variant shows a message while waiting.
                // Otherwise the request runs silently.
                if (showLoading)
                {
                    ret = ClientSynBusiness.ZMHttpRequestLoading(url, dic, "正在获取订单信息...", 10);
                }
                else
                {
                    ret = ClientSynBusiness.ZMHttpRequest(url, dic, 10);
                }

                if (!string.IsNullOrWhiteSpace(ret))
                {
                    JObject jb = (JObject)JsonConvert.DeserializeObject(ret, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(jb))
                    {
                        bl = true;
                        // Here tableorder is a master object, and its details are nested under
                        // tableorder.detaillist.
                        if (jb["tableorder"] != null && !string.IsNullOrWhiteSpace(jb["tableorder"].ToString()))
                        {
                            tableMaster.tmp = JsonConvert.DeserializeObject<t_sale_master_tmpDto>(jb["tableorder"].ToString());
                            if (jb["tableorder"]["detaillist"] != null && !string.IsNullOrWhiteSpace(jb["tableorder"]["detaillist"].ToString()))
                            {
                                detaillist = JsonConvert.DeserializeObject<List<t_sale_detail_tmpDto>>(jb["tableorder"]["detaillist"].ToString());
                            }
                        }
                    }
                    else
                    {
                        message = jb["message"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                message = ex.Message;
                Log4NetService.NotesToFile("SyncData/GetSaleTmpOrder" + ex.ToString());
            }
            // Data is {tableMaster, detaillist}. detaillist stays null when the server sends none.
            return new BusinessResult(bl, message, new object[] { tableMaster, detaillist });
        }

        /// <summary>
        /// 获取联台其它餐桌的信息
        /// </summary>
        /// <param name="tableMaster"></param>
        /// <returns></returns>
        public BusinessResult GetUnionALLDetailList(tableMasterTmpDto tableMaster)
        {
            bool bl = false;
            string message = "";
            List<t_sale_detail_tmpDto> detaillist = null;
            List<t_sale_master_tmpDto> otherTableList = null;
            try
            {
                Dictionary<string, string> dic = new Dictionary<string, string>();
                // The lookup key is the master's unitableid, sent under the field name tableid.
                dic.Add("tableid", tableMaster.tmp.unitableid);
                string ret = ClientSynBusiness.ZMHttpRequestLoading(Constants.SERVER_URL + "/SyncData/GetUnionTableSaleTmpOrder", dic, "正在获取联台信息...", 10);
                if (!string.IsNullOrWhiteSpace(ret))
                {
                    JObject jb = (JObject)JsonConvert.DeserializeObject(ret, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(jb))
                    {
                        bl = true;
                        if (jb["tableorder"] != null && !string.IsNullOrWhiteSpace(jb["tableorder"].ToString()))
                        {
                            // In this endpoint tableorder is itself the detail list, not a master
                            // object as in GetDetailList.
                            detaillist = JsonConvert.DeserializeObject<List<t_sale_detail_tmpDto>>(jb["tableorder"].ToString());
                        }
                        if (jb["uniontablelist"] != null && !string.IsNullOrWhiteSpace(jb["uniontablelist"].ToString()))
                        {
                            otherTableList = JsonConvert.DeserializeObject<List<t_sale_master_tmpDto>>(jb["uniontablelist"].ToString());
                        }
                    }
                    else
                    {
                        message = jb["message"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                message = ex.Message;
                Log4NetService.NotesToFile("SyncData/GetUnionTableSaleTmpOrder" + ex.ToString());
            }
            // The order is reversed from GetDetailList: {otherTableList, detaillist}. Either item
            // may be null.
            return new BusinessResult(bl, message, new object[] { otherTableList, detaillist });
        }

        /// <summary>
        /// 获取未使用就开台时点的菜单
        /// </summary>
        /// <param name="tableid"></param>
        /// <returns></returns>
        public BusinessResult GetTableDetailList(String tableid)
        {
            bool bl = false;
            string message = "";
            List<t_sale_detail_tmpDto> detaillist = null;
            t_sale_master_tmpDto tableMaster = null;
            try
            {
                Dictionary<string, string> dic = new Dictionary<string, string>();
                dic.Add("tableid", tableid);
                string url = Constants.SERVER_URL + "/SyncData/GetTableSaleTmpOrder";
                string ret = "";
                ret = ClientSynBusiness.ZMHttpRequest(url, dic, 10);

                if (!string.IsNullOrWhiteSpace(ret))
                {
                    JObject jb = (JObject)JsonConvert.DeserializeObject(ret, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(jb))
                    {
                        bl = true;
                        // bl is already true at this point. If the reply lacks tableorder, the
                        // result reports success with no master and no details.
                        if (jb["tableorder"] is JObject && jb["tableorder"]["tmp"] != null && !string.IsNullOrWhiteSpace(jb["tableorder"]["tmp"].ToString()))
                        {
                            tableMaster = JsonConvert.DeserializeObject<t_sale_master_tmpDto>(jb["tableorder"]["tmp"].ToString());
                            // Details are nested one level deeper here, under
                            // tableorder.tmp.detaillist.
                            if (jb["tableorder"]["tmp"]["detaillist"] != null && !string.IsNullOrWhiteSpace(jb["tableorder"]["tmp"]["detaillist"].ToString()))
                            {
                                detaillist = JsonConvert.DeserializeObject<List<t_sale_detail_tmpDto>>(jb["tableorder"]["tmp"]["detaillist"].ToString());
                            }
                        }
                    }
                    else
                    {
                        message = jb["message"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                message = ex.Message;
                Log4NetService.NotesToFile("SyncData/GetTableSaleTmpOrder" + ex.ToString());
            }
            // Unlike the other two methods, master and details are passed as separate arguments
            // rather than as one object array.
            return new BusinessResult(bl, message, tableMaster, detaillist);
        }
        #endregion
    }
}
