/*
 * Exchanges sale-take records with a remote server over HTTP form posts and wraps each outcome in
 * a BusinessResult. Every method follows the same path: build a string form, post it under
 * Constants.SERVER_URL, parse a non-blank reply as a JObject, and let ClientSynBusiness.isSuccess
 * decide between success and the reply's errMsg. A blank reply leaves success false with an empty
 * message. Exceptions are caught, logged through Log4NetService and returned as the message.
 * Upload also marks the sent rows through the local SaleTakeBusiness instance held in
 * iSaleTakeBus.
 */
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IBaseBusiness;
using Models;
using Models.DtoModels;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SeviceLayer;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace ComBusinessLayer.WebApiBusiness
{
    public class ApiSaleTakeBusiness : ComBusinessLayer.IWebApiBusiness.IApiSaleTakeBusiness
    {
        /// <summary>
        /// Local business layer; only UpLoad uses it, to flag rows once the server accepts them.
        /// </summary>
        ISaleTakeBusiness iSaleTakeBus = new SaleTakeBusiness();
        #region 
        /// <summary>
        /// Sends the whole list in one request and flags it locally only after the server reports
        /// success, so a failed or blank reply leaves the rows unflagged for a later retry.
        /// </summary>
        public BusinessResult UpLoad(List<t_sale_takeDto> list)
        {
            bool success = false;
            string msg = "";

            try
            {
                // The payload is a one-element list holding a dictionary that tags the records
                // with the t_sale_take type name and carries the DTO list as jsonData.
                var photoDicList = new List<Dictionary<string, object>>()
                {
                   new Dictionary<string, object>{
                     {"ENUM_TYPE",nameof(Models.DBModels.t_sale_take)},
                     {"jsonData",list}
                    }
                };

                var FormParm = new Dictionary<string, string>();
                // The whole payload is serialized to JSON and sent as the single form field
                // "data".
                FormParm.Add("data", Newtonsoft.Json.JsonConvert.SerializeObject(photoDicList));

                string res = ClientSynBusiness.ZMHttpRequest(BaseBusiness.Constants.SERVER_URL + "/mobile/takeorder/batchupload", FormParm, 10);

                if (!String.IsNullOrWhiteSpace(res))
                {
                    JObject jo = (JObject)JsonConvert.DeserializeObject(res, ClientSynBusiness.JsonSeriSetting);
                    
                    if (ClientSynBusiness.isSuccess(jo))
                    {
                        success = true;
                        // Collects every uploaded id into a comma-separated string, for example
                        // ids 3, 7 and 9 become "3,7,9".
                        string ids = string.Join(",", list.Select(c => c.id));
                        iSaleTakeBus.UpdateUpflag(ids);
                    }
                    else
                    {
                        // A reply without errMsg makes this indexer return null, and the
                        // NullReferenceException is caught below, so its text becomes the message.
                        msg = jo["errMsg"].ToString();
                    }
                }
            }
            catch (Exception e)
            {
                msg = e.Message;
                Log4NetService.NotesToFile("上传销售记录异常：" + e.ToString());
            }

            return new BusinessResult(success, msg);
        }
        #endregion

        #region 
        /// <summary>
        /// Fetches one page of sale takes filtered by status and cond, along with the paging totals
        /// and the per-status counts that the BusinessResult carries.
        /// </summary>
        public BusinessResult GetSaleTakeList(int status,string cond, int pagesize, int page)
        {
            bool success = false;
            string msg = "";

            // These counters stay 0 and the list stays null whenever the server omits the matching
            // field, and also on failure.
            int rowcount = 0;
            int totalrow = 0;

            ObservableCollection<t_sale_takeDto> list = null;

            int n_all = 0;
            int n_upload = 0;
            int n_finish = 0;


            try
            { 
                var FormParm = new Dictionary<string, string>();
                // Status 0 is sent as an empty takestatus; any other value is sent as its decimal
                // text, so 2 becomes "2".
                FormParm.Add("takestatus", status==0?"":status.ToString());
                FormParm.Add("userid", "");
                FormParm.Add("cond", cond);
                FormParm.Add("param4", "value4");
                FormParm.Add("param5", "value5");
                FormParm.Add("rowcount", pagesize.ToString());
                FormParm.Add("pageindex", page.ToString());

                string res = ClientSynBusiness.ZMHttpRequest(BaseBusiness.Constants.SERVER_URL + "/app/findprintingtakelist.do", FormParm, 10);

                if (!String.IsNullOrWhiteSpace(res))
                {
                    JObject jo = (JObject)JsonConvert.DeserializeObject(res, ClientSynBusiness.JsonSeriSetting);

                    if (ClientSynBusiness.isSuccess(jo))
                    {
                        success = true;

                        // Each field is read only when present and not blank, so a partial data
                        // object still yields whatever fields it does contain.
                        if (jo["data"] != null && !String.IsNullOrWhiteSpace(jo["data"].ToString()))
                        {
                            if (jo["data"]["saletakelist"] != null && !String.IsNullOrWhiteSpace(jo["data"]["saletakelist"].ToString()))
                                list = JsonConvert.DeserializeObject<ObservableCollection<t_sale_takeDto>>(jo["data"]["saletakelist"].ToString());
                            if (jo["data"]["rowcount"] != null && !String.IsNullOrWhiteSpace(jo["data"]["rowcount"].ToString()))
                                rowcount = Convert.ToInt32(jo["data"]["rowcount"]);
                            if (jo["data"]["totalrow"] != null && !String.IsNullOrWhiteSpace(jo["data"]["totalrow"].ToString()))
                                totalrow = Convert.ToInt32(jo["data"]["totalrow"]);
                            if (jo["data"]["takecount"] != null && !String.IsNullOrWhiteSpace(jo["data"]["takecount"].ToString()))
                            {
                                // takecount is re-parsed from its JSON text into its own object; a
                                // value that is not a JSON object fails the cast and lands in the
                                // catch block.
                                JObject joCount = (JObject)JsonConvert.DeserializeObject(jo["data"]["takecount"].ToString(), ClientSynBusiness.JsonSeriSetting);

                                if (joCount["n_all"] != null && !String.IsNullOrWhiteSpace(joCount["n_all"].ToString()))
                                    n_all = Convert.ToInt32(joCount["n_all"]);
                                if (joCount["n_upload"] != null && !String.IsNullOrWhiteSpace(joCount["n_upload"].ToString()))
                                    n_upload = Convert.ToInt32(joCount["n_upload"]);
                                if (joCount["n_finish"] != null && !String.IsNullOrWhiteSpace(joCount["n_finish"].ToString()))
                                    n_finish = Convert.ToInt32(joCount["n_finish"]);
                            }
                            
                        }
                    }
                    else
                    {
                        msg = jo["errMsg"].ToString();
                    }
                }

            }
            catch (Exception e)
            {
                msg = e.Message;
                Log4NetService.NotesToFile("下载销售记录异常：" + e.ToString());
            }

            // The paging values and all three counts are returned even on failure, where they keep
            // their zero defaults.
            return new BusinessResult(success, msg, rowcount, totalrow, list,n_all,n_upload,n_finish);
        }
        #endregion

        #region 
        /// <summary>
        /// Loads the detail lines of one sale take, identified by its saleid, billno and billtype.
        /// </summary>
        public BusinessResult GetSaleTakeDetailList(t_sale_takeDto takeDto)
        {
            bool success = false;
            string msg = "";

            ObservableCollection<t_sale_detail_tmpDto> list = null;

            try
            {
                var FormParm = new Dictionary<string, string>();
                // takeDto must not be null; a null argument throws here and is reported through
                // the catch block.
                FormParm.Add("saleid", takeDto.saleid);
                FormParm.Add("billno", takeDto.billno);
                FormParm.Add("billtype", takeDto.billtype.ToString());


                string res = ClientSynBusiness.ZMHttpRequest(BaseBusiness.Constants.SERVER_URL + "/app/findprintingtakedetaillist.do", FormParm, 10);

                if (!String.IsNullOrWhiteSpace(res))
                {
                    JObject jo = (JObject)JsonConvert.DeserializeObject(res, ClientSynBusiness.JsonSeriSetting);

                    if (ClientSynBusiness.isSuccess(jo))
                    {
                        success = true;

                        if (jo["data"] != null && !String.IsNullOrWhiteSpace(jo["data"].ToString())
                            && jo["data"]["list"] != null && !String.IsNullOrWhiteSpace(jo["data"]["list"].ToString()))
                        {
                            // Only data.list is read; success with no list returns true together
                            // with a null list.
                            list = JsonConvert.DeserializeObject<ObservableCollection<t_sale_detail_tmpDto>>(jo["data"]["list"].ToString());
                        }
                    }
                    else
                    {
                        msg = jo["errMsg"].ToString();
                    }
                }

            }
            catch (Exception e)
            {
                msg = e.Message;
                Log4NetService.NotesToFile("获取销售记录明细异常：" + e.ToString());
            }

            // Callers must handle a null list on both success and failure.
            return new BusinessResult(success, msg,list);
        }
        #endregion

        #region
        /// <summary>
        /// Posts the new status for one take, keyed by its id, and reports only success or the
        /// server's message.
        /// </summary>
        public BusinessResult UpdateSaleTakeStatus(t_sale_takeDto takeDto,int status)
        {
            bool success = false;
            string msg = "";
            try
            {
                var FormParm = new Dictionary<string, string>();
                FormParm.Add("pkId", takeDto.id.ToString());
                FormParm.Add("status", status.ToString());


                // Unlike the other methods, this one uses the loading variant of the request,
                // passing a "Processing..." text as well as the URL and form.
                string res = ClientSynBusiness.ZMHttpRequestLoading(BaseBusiness.Constants.SERVER_URL + "/app/updatetakestatus.do", FormParm, "Processing...", 10);

                if (!String.IsNullOrWhiteSpace(res))
                {
                    JObject jo = (JObject)JsonConvert.DeserializeObject(res, ClientSynBusiness.JsonSeriSetting);

                    if (ClientSynBusiness.isSuccess(jo))
                    {
                        success = true;
                    }
                    else
                    {
                        msg = jo["errMsg"].ToString();
                    }
                }
            }
            catch (Exception e)
            {
                msg = e.Message;
                Log4NetService.NotesToFile("更改销售记录状态异常：" + e.ToString());
            }

            // No local record is changed here; the status update exists only on the server.
            return new BusinessResult(success, msg);
        }
        #endregion
    }
}
