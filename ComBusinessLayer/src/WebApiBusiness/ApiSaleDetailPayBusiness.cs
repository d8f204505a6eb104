/*
 * Reads and deletes the server's pending refund-payment records for a sale. Both methods post form
 * fields to a SyncData endpoint, parse the JSON reply, and fold errors into a BusinessResult. An
 * empty reply leaves the result false with an empty message. Exceptions are logged and their
 * message is returned.
 */
using ComBusinessLayer.IWebApiBusiness;
using Models.DtoModels;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SeviceLayer;
using System;
using System.Collections.Generic;
using ComBusinessLayer;
using ComBusinessLayer.BaseBusiness;

namespace ComBusinessLayer.WebApiBusiness
{
    public class ApiSaleDetailPayBusiness : IApiSaleDetailPayBusiness
    {
        /// <summary>
        /// 获取服务器对应的退菜缓存对象
        /// </summary>
        /// <param name="saleid"></param>
        /// <returns></returns>
        public BusinessResult GetSalePayFornowList(string saleid)
        {
            bool bl = false;
            string message = "";
            List<t_sale_payway_fornowDto> retobj = null;
            try
            {
                Dictionary<string, string> dic = new Dictionary<string, string>();
                dic.Add("saleid", saleid);
                // The request shows a loading message while it runs. Callers must therefore expect
                // it to block with that message on screen.
                string ret = ClientSynBusiness.ZMHttpRequestLoading(Constants.SERVER_URL + "/SyncData/GetSalePayFornowList", dic, "正在获取退菜信息...", 10);
                if (!string.IsNullOrWhiteSpace(ret))
                {
                    JObject jb = (JObject)JsonConvert.DeserializeObject(ret, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(jb))
                    {
                        bl = true;
                        // A successful reply with a missing or blank retobj still gives success,
                        // with null data.
                        if (jb["retobj"] != null && !string.IsNullOrWhiteSpace(jb["retobj"].ToString()))
                        {
                            retobj = JsonConvert.DeserializeObject<List<t_sale_payway_fornowDto>>(jb["retobj"].ToString());
                        }

                    }
                    else
                    {
                        // If the failure reply has no message field, this indexing throws and the
                        // catch below takes over.
                        message = jb["message"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                message = ex.Message;
                Log4NetService.NotesToFile("SyncData/GetSalePayFornowList" + ex.ToString());
            }
            return new BusinessResult(bl, message, retobj);
        }

        /// <summary>
        /// 删除服务器对应的退菜缓存对象
        /// </summary>
        /// <param name="master"></param>
        /// <param name="fornowid"></param>
        /// <returns></returns>
        public BusinessResult ReturnFornow(t_sale_master_tmpDto master,string fornowid)
        {
            bool bl = false;
            string message = "";
            List<t_sale_payway_fornowDto> retobj = null;
            try
            {
                // Only saleid is read from master. A null master throws inside the try and is
                // reported through the catch.
                Dictionary<string, string> dic = new Dictionary<string, string>();
                dic.Add("saleid", master.saleid);
                dic.Add("fornowid", fornowid);
                dic.Add("status", "del");
                // Unlike the fetch above, this call shows no loading message.
                string ret = ClientSynBusiness.ZMHttpRequest(Constants.SERVER_URL + "/SyncData/SalePayFornow", dic, 10);
                if (!string.IsNullOrWhiteSpace(ret))
                {
                    JObject jb = (JObject)JsonConvert.DeserializeObject(ret, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(jb))
                    {
                        bl = true;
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
                Log4NetService.NotesToFile("SyncData/SalePayFornow" + ex.ToString());
            }
            // retobj is never filled here, so the data part is always null and only the success
            // flag matters.
            return new BusinessResult(bl, message, retobj);
        }
    }
}
