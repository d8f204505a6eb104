/*
 * Wraps the server's held-sale endpoints for the sales point. Each method builds a dictionary of
 * string parameters, posts it through ClientSynBusiness with a timeout, parses the reply as a
 * JObject, and turns the success flag, message and any payload into a BusinessResult. Callers
 * never see an exception, because any exception becomes the result message and is logged. Only
 * UpLoad changes local state: after the server accepts the records, it marks them through the
 * SaleTakeBusiness instance held in a field.
 */
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IBaseBusiness;
using Models.DtoModels;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SeviceLayer;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;

namespace ComBusinessLayer.WebApiBusiness
{
    public class ApiSaleTakeBusiness : IWebApiBusiness.IApiSaleTakeBusiness
    {
        #region 单厂

        /// <summary>
        /// Used only by UpLoad, after a confirmed upload, to flag the records that were sent; each
        /// ApiSaleTakeBusiness object has its own instance.
        /// </summary>
        ISaleTakeBusiness salBusiness = new SaleTakeBusiness();

        public BusinessResult UpLoad(List<t_sale_takeDto> list)
        {
            bool success = false;
            string messgage = "";
            try
            {
                // The whole list goes as one table payload: a JSON array holding a single object
                // with TableName and list, serialized into the single "cmd" form field.
                List<Dictionary<string, object>> ts = new List<Dictionary<string, object>>
                {
                    new Dictionary<String, Object> {
                        { "TableName", t_sale_takeDto.__tableName },
                        { "list",  list}
                }};
                Dictionary<String, String> params1 = new Dictionary<String, String>();
                params1.Add("cmd", JsonConvert.SerializeObject(ts));
                // If the reply is empty or whitespace, every branch is skipped, so the caller gets
                // a failure with an empty message.
                var ret = ClientSynBusiness.ZMHttpRequest(Constants.SERVER_URL + "DownloadClient", params1, 10);
                if (!string.IsNullOrWhiteSpace(ret))
                {
                    JObject jo = JsonConvert.DeserializeObject(ret, ClientSynBusiness.JsonSeriSetting) as JObject;
                    if (ClientSynBusiness.isSuccess(jo))
                    {
                        success = true;
                        // Ids are joined with commas, so ids 3, 7 and 9 become "3,7,9". Local
                        // flags change only after the server reports success, so a rejected upload
                        // leaves them as they were.
                        var ids = string.Join(",", list.Select(c => c.id));
                        salBusiness.UpdateUpflag( ids);
                    }
                    else
                    {
                        // On a failure reply, the text comes from the field named by
                        // Constants.FIELD_MESSAGE.
                        messgage = jo[Constants.FIELD_MESSAGE].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                // success is set to true before UpdateUpflag runs, so if flagging throws, the
                // result is still a success and carries the exception text as its message.
                messgage = ex.Message;
                Log4NetService.NotesToFile("主线程向数据服务器上传进销存数据出错" + ex.ToString());
            }
            return new BusinessResult(success, messgage);
        }

        public BusinessResult GetSaleTakeList(int status, string cond, int pagesize, int page)
        {
            bool success = false;
            string message = "";
            int count = 0, subcount = 0, takeamt = 0, takenum = 0, giftamt = 0;
            ObservableCollection<t_sale_takeDto> list = null;
            try
            {
                Dictionary<String, String> parameterslist = new Dictionary<String, String>();
                // A status of 0 sends an empty string, which means no status filter; any other
                // value is sent as its number.
                parameterslist.Add("status", status == 0 ? "" : status.ToString());
                parameterslist.Add("usercodes", "");
                parameterslist.Add("cond", cond);
                // Rows come back newest bill date first, and the page and pagesize arguments are
                // passed through unchanged.
                parameterslist.Add("ordercolumn", "BILLDATE");
                parameterslist.Add("ordertype", "DESC");
                parameterslist.Add("pagesize", pagesize.ToString());
                parameterslist.Add("page", page.ToString());
                // For each field below, a missing or blank value leaves the default 0 or null in
                // place instead of failing the call.
                var ret = ClientSynBusiness.ZMHttpRequest(Constants.SERVER_URL + "GetWebApiClientService/GetSaleTakeList", parameterslist, 10);
                if (!string.IsNullOrWhiteSpace(ret))
                {
                    var obj = JsonConvert.DeserializeObject(ret, ClientSynBusiness.JsonSeriSetting) as JObject;
                    if (ClientSynBusiness.isSuccess(obj))
                    {
                        success = true;
                        // Each nested field is read only if it is present and non-blank, so a
                        // partial reply still yields whatever it does contain.
                        if (obj["data"] != null && !string.IsNullOrWhiteSpace(obj["data"].ToString()))
                        {
                            if (obj["data"]["obj"]!=null&& !string.IsNullOrWhiteSpace(obj["data"]["obj"].ToString()))
                            {
                                list = JsonConvert.DeserializeObject<ObservableCollection<t_sale_takeDto>>(obj["data"]["obj"].ToString());
                            }
                            if (obj["data"]["count"] != null && !string.IsNullOrWhiteSpace(obj["data"]["count"].ToString()))
                            {
                                // A value that Convert.ToInt32 can't handle throws and is caught
                                // below. By then success is already true, so the caller gets
                                // success plus an error message and only the fields parsed before
                                // the failure.
                                count = Convert.ToInt32(obj["data"]["count"]);
                            }
                            if (obj["data"]["subcount"] != null && !string.IsNullOrWhiteSpace(obj["data"]["subcount"].ToString()))
                            {
                                subcount = Convert.ToInt32(obj["data"]["subcount"]);
                            }
                            if ( obj["data"]["toprowdata"]  != null && !string.IsNullOrWhiteSpace(  obj["data"]["toprowdata"] .ToString()))
                            {
                                // toprowdata holds the totals over the queried rows. It is turned
                                // back into text and parsed again as a JObject before takeamt,
                                // takenum and giftamt are read from it.
                                var top = JsonConvert.DeserializeObject(obj["data"]["toprowdata"].ToString(), ClientSynBusiness.JsonSeriSetting) as JObject;
                                if (top["takeamt"] != null && !string.IsNullOrWhiteSpace(top["takeamt"].ToString()))
                                {
                                    takeamt = Convert.ToInt32(top["takeamt"]);
                                }
                                if (top["takenum"] != null && !string.IsNullOrWhiteSpace(top["takenum"].ToString()))
                                {
                                    takenum = Convert.ToInt32(top["takenum"]);
                                }
                                if (top["giftamt"] != null && !string.IsNullOrWhiteSpace(top["giftamt"].ToString()))
                                {
                                    giftamt = Convert.ToInt32(top["giftamt"]);
                                }
                            }

                        }
                    }
                    else
                    {
                        message = obj[Constants.FIELD_MESSAGE].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                message = ex.Message;
                Log4NetService.NotesToFile("主线程从数据服务器获取挂单出错" + ex.ToString());
            }
            // BusinessResult takes its arguments by position: count, subcount and the list, then
            // takeamt, takenum and giftamt, in that order.
            return new BusinessResult(success, message, count, subcount, list, takeamt,takenum, giftamt);
        }

        public BusinessResult GetSaleTakeDetailList(t_sale_takeDto takeDto)
        {
            bool success = false;
            string message = "";
            ObservableCollection<t_sale_detail_tmpDto> list = null;
            try
            {
                Dictionary<String, String> parameterslist = new Dictionary<String, String>();
                // The held sale is identified by saleid, billno and billtype, so takeDto must be
                // non-null. A null takeDto throws here and ends up as the failure message.
                parameterslist.Add("saleid", takeDto.saleid);
                parameterslist.Add("billno", takeDto.billno);
                parameterslist.Add("billtype", takeDto.billtype.ToString());
                var ret = ClientSynBusiness.ZMHttpRequest(Constants.SERVER_URL + "GetWebApiClientService/GetSaleTakeDetailList", parameterslist, 10);
                if (!string.IsNullOrWhiteSpace(ret))
                {
                    var obj = JsonConvert.DeserializeObject(ret, ClientSynBusiness.JsonSeriSetting) as JObject;
                    if (ClientSynBusiness.isSuccess(obj))
                    {
                        success = true;
                        if (obj["data"] != null && !string.IsNullOrWhiteSpace(obj["data"].ToString()))
                        {
                            if (obj["data"]["obj"] != null && !string.IsNullOrWhiteSpace(obj["data"]["obj"].ToString()))
                            {
                                // When the reply succeeds but has no data.obj, the returned list
                                // stays null rather than empty.
                                list = JsonConvert.DeserializeObject<ObservableCollection<t_sale_detail_tmpDto>>(obj["data"]["obj"].ToString());
                            }
                        }
                    }
                    else
                    {
                        message = obj[Constants.FIELD_MESSAGE].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                message = ex.Message;
                Log4NetService.NotesToFile("主线程从数据服务器获取挂单详情出错" + ex.ToString());
            }
            return new BusinessResult(success, message, list);
        }

        public BusinessResult UpdateSaleTakeStatus(t_sale_takeDto takeDto, int status)
        {
            bool success = false;
            string message = "";
            try
            {
                Dictionary<String, String> parameterslist = new Dictionary<String, String>();
                // Only the record id and the new status are sent; no other field of takeDto is
                // used.
                parameterslist.Add("id", takeDto.id.ToString());
                parameterslist.Add("status", status.ToString());
                var ret = ClientSynBusiness.ZMHttpRequestLoading(Constants.SERVER_URL + "GetWebApiClientService/UpdateSaleTakeStatus", parameterslist, "0",10);
                if (!string.IsNullOrWhiteSpace(ret))
                {
                    var obj = JsonConvert.DeserializeObject(ret, ClientSynBusiness.JsonSeriSetting) as JObject;
                    if (ClientSynBusiness.isSuccess(obj))
                    {
                        success = true;
                    }
                    else
                    {
                        message = obj[Constants.FIELD_MESSAGE].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                message = ex.Message;
                Log4NetService.NotesToFile("主线程修改服务器挂单状态出错" + ex.ToString());
            }
            return new BusinessResult(success, message);
        }
        public BusinessResult GetSaleTakeCode(t_sale_master_tmpDto master)
        {
            bool success = false;
            string message = "";
            string saleid = "";
            try
            {
                Dictionary<String, String> parameterslist = new Dictionary<String, String>();
                parameterslist.Add("saleid", master.saleid);
                parameterslist.Add("billno", master.billno);
                // The bill date is sent as eight digits (year, month, day), and the three amounts
                // are sent with ToString() under the current culture.
                parameterslist.Add("billdate", master.billdate.ToString("yyyyMMdd"));
                parameterslist.Add("billtype", master.billtype.ToString());
                parameterslist.Add("machno", master.machno);
                parameterslist.Add("mallbillid", master.mallbillid);
                parameterslist.Add("amt", master.amt.ToString());
                parameterslist.Add("retailamt", master.retailamt.ToString());
                parameterslist.Add("dscamt", master.dscamt.ToString());
                // This call uses a shorter timeout (5) than the other requests (10).
                var ret = ClientSynBusiness.ZMHttpRequestLoading(Constants.SERVER_URL + "ZMTools/ReturnTakeSaleid", parameterslist, "0", 5);
                if (!string.IsNullOrWhiteSpace(ret))
                {
                    var obj = JsonConvert.DeserializeObject(ret, ClientSynBusiness.JsonSeriSetting) as JObject;
                    if (ClientSynBusiness.isSuccess(obj))
                    {
                        if (obj["data"] != null && !string.IsNullOrWhiteSpace(obj["data"].ToString()))
                        {
                            // success is set only here, so a reply that reports success but has
                            // empty data still returns failure, with an empty message and an empty
                            // saleid.
                            success = true;
                            // The server-issued sale number is the data field taken as text and
                            // returned as the result's payload.
                            saleid = obj["data"].ToString();
                        }
                    }
                    else
                    {
                        message = obj[Constants.FIELD_MESSAGE].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                message = ex.Message;
                Log4NetService.NotesToFile("主线程获取服务器挂单ID出错" + ex.ToString());
            }
            return new BusinessResult(success, message, saleid);
        }
        #endregion
    }
}
