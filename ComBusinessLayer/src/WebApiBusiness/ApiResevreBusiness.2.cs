/*
 * Wraps the server's reservation web API for the point-of-sale client. Each public method builds a
 * string dictionary of form fields and sends it to one endpoint through ClientSynBusiness. It then
 * parses the reply into a JObject, checks it with isSuccess, and returns a BusinessResult holding
 * a success flag, the server's msg or an exception message, and optionally data and a total count.
 * Only ReserveSave changes local state: after the server accepts a reservation, it looks up the
 * payment way and records the deposit through the money-detail business. Exceptions thrown inside
 * each method's try block are logged through Log4NetService and come back as a false result rather
 * than propagating.
 */
using Models.DtoModels;
using System;
using System.Collections.Generic;
using System.Linq;
using ComBusinessLayer.BaseBusiness;
using System.Collections.ObjectModel;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SeviceLayer;
using System.Windows.Forms;
namespace ComBusinessLayer.WebApiBusiness
{
    /// <summary>
    /// 微信预约相关业务
    /// </summary>
    public class ApiResevreBusiness : ComBusinessLayer.IWebApiBusiness.IApiResevreBusiness
    {
        /// <summary>
        /// Used only by ReserveSave, after a successful save, to turn the reservation's payid into
        /// the payment-way record that is passed to SaveFlow.
        /// </summary>
        IBaseBusiness.IPayBusiness payBus = new PayBusiness();
        /// <summary>
        /// Used only by ReserveSave to write the local money flow for the deposit, typed as
        /// EnumPCMoneyType.Reserve.
        /// </summary>
        IBaseBusiness.IPCMoneyDetailBusiness pmBus = new PCMoneyDetailBusiness();
        /// <summary>
        /// 手机预约保存
        /// </summary>
        /// <param name="resevreModelDto"></param>
        /// <returns>预约单ID</returns>
        public Models.DtoModels.BusinessResult ReserveSave(Models.DtoModels.ResevreModelDto resevreModelDto)
        {
            bool bRet = false;
            string strMsg = "";
            // Stays empty unless the server's reply carries a non-blank data.rsvno, so callers get
            // an empty string for a save without a reservation number.
            string dataVal = "";
            //是否收定金
            bool isDownpayment = string.IsNullOrWhiteSpace(resevreModelDto.billid);
            try
            {
                // Keys are the server's form field names and each is added once, so Add never hits
                // a duplicate key; null DTO values are still added as null entries.
                Dictionary<string, string> m_Dic = new Dictionary<string, string>();
                m_Dic.Add("restType", resevreModelDto.rtype);
                m_Dic.Add("restTypeVal", resevreModelDto.rtypeval);
                // Sent as a full timestamp on a 24-hour clock, while remindTime below sends only
                // the time of day, so the server receives no date for the reminder.
                m_Dic.Add("arrivalTime", resevreModelDto.arrivaltime.ToString("yyyy-MM-dd HH:mm:ss"));
                m_Dic.Add("name", resevreModelDto.name);
                m_Dic.Add("sex", resevreModelDto.sex);
                m_Dic.Add("mobile", resevreModelDto.mobile);
                m_Dic.Add("downpayment", resevreModelDto.downpayment);
                m_Dic.Add("mealamt", resevreModelDto.mealamt);
                m_Dic.Add("remindTime", resevreModelDto.remindtime.ToString("HH:mm:ss"));
                m_Dic.Add("arrivalmin", resevreModelDto.arrivalmin);
                m_Dic.Add("arrivaltype", resevreModelDto.arrivaltype);
                m_Dic.Add("saleId", resevreModelDto.saleid);
                m_Dic.Add("saleName", resevreModelDto.salename);
                m_Dic.Add("remark", resevreModelDto.remark);
                // tableqty is the only field converted here; every other value is passed through
                // as the DTO's string.
                m_Dic.Add("tableqty", resevreModelDto.tableqty.ToString());
                m_Dic.Add("person", resevreModelDto.person);
                m_Dic.Add("billId", resevreModelDto.billid);
                //已选桌台
                if (resevreModelDto.tablelist != null && resevreModelDto.tablelist.Count > 0)
                {
                    // Each table is reduced to its id and name. For example, a table with tableid
                    // "T1" and name "Hall 1" becomes {"tableid":"T1","tablename":"Hall 1"}, and
                    // the whole list travels as one JSON string inside a single form field. With
                    // no tables the key is left out entirely.
                    m_Dic.Add("tablelist", JsonConvert.SerializeObject(resevreModelDto.tablelist.Select(i => new RTableDto { tableid = i.tableid, tablename = i.name }).ToList()));
                }
                //预点菜品
                if (resevreModelDto.productlist != null && resevreModelDto.productlist.Count > 0)
                {
                    // Products are serialized with the full DTO shape and no projection; an empty
                    // or null list omits the key.
                    m_Dic.Add("productlist", JsonConvert.SerializeObject(resevreModelDto.productlist));
                }
                m_Dic.Add("payId", resevreModelDto.payid);
                m_Dic.Add("auth_code", resevreModelDto.auth_code);
                //操作支付宝手机支付需要
                if (Constants.PayVendor == "2")
                {
                    m_Dic.Add("auto", "1");
                }
                // Posts to the Service/orderapi path, unlike the other methods, which use
                // Apigetway/wechatapi. A blank reply skips parsing and ends in a false result with
                // an empty message.
                string strJson = ClientSynBusiness.ZMHttpRequest(Constants.SERVER_URL + "Service/orderapi/reserveSave", m_Dic, 60);
                if (!string.IsNullOrWhiteSpace(strJson))
                {
                    // A reply that is valid JSON but not an object, such as an array, makes this
                    // cast throw InvalidCastException, which the catch below turns into a false
                    // result.
                    JObject jo = (JObject)JsonConvert.DeserializeObject(strJson, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(jo))
                    {
                        bRet = true;
                        // Every level is checked in turn (data present, data non-blank, rsvno
                        // present, rsvno non-blank) before rsvno is read as the reservation
                        // number; otherwise dataVal stays empty.
                        if (jo["data"] != null && !string.IsNullOrWhiteSpace(jo["data"].ToString()) && jo["data"]["rsvno"] != null && !string.IsNullOrWhiteSpace(jo["data"]["rsvno"].ToString()))
                        {
                            dataVal = jo["data"]["rsvno"].ToString();
                        }
                        //如果成功则保存支付数据推送到酒馆,如果失败可以等酒馆启动同步数据时记账,只记录现金支付,手机支付需要在线判断是否到帐
                        decimal payMoney;
                        // All three conditions must hold for the deposit to be recorded. With a
                        // blank billid, payid set and downpayment "50.00", 50.00 is recorded. With
                        // downpayment "" or "abc", TryParse fails and nothing is written locally,
                        // although the server save has already succeeded.
                        if (isDownpayment && !string.IsNullOrWhiteSpace(resevreModelDto.payid) && decimal.TryParse(resevreModelDto.downpayment, out payMoney))
                        {
                            t_bi_paywayDto payModel = this.payBus.QueryPayway(resevreModelDto.payid);
                            // The flow is keyed by the reservation number the server just returned
                            // and uses the payment-way record fetched just above.
                            this.pmBus.SaveFlow(ComBusinessLayer.BaseBusiness.EnumPCMoneyType.Reserve, dataVal, payModel, payMoney);
                        }
                        return new Models.DtoModels.BusinessResult(bRet, strMsg, dataVal);
                    }
                    else
                    {
                        // If the failure reply has no msg field, ToString on null throws, and the
                        // catch block supplies the exception message instead.
                        strMsg = jo["msg"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                // Only the short message goes back to the caller; the full exception text,
                // including the stack trace, goes to the log file.
                strMsg = ex.Message;
                Log4NetService.NotesToFile("预约保存失败:" + ex.ToString());
            }
            return new Models.DtoModels.BusinessResult(bRet, strMsg, dataVal);
        }

        /// <summary>
        /// 获取微信预约单列表
        /// </summary>
        /// <param name="cond"></param>
        /// <param name="status"></param>
        /// <param name="startdate"></param>
        /// <param name="enddate"></param>
        /// <param name="currentPage"></param>
        /// <param name="pageSize"></param>
        /// <returns></returns>
        public Models.DtoModels.BusinessResult GetReserveList(string cond, string status, string startdate, string enddate, int currentPage, int pageSize)
        {
            bool bRet = false;
            string strMsg = "";
            ObservableCollection<ResevreModelDto> dataList = null;
            int totalCount = 0;
            try
            {
                Dictionary<string, string> m_Dic = new Dictionary<string, string>();
                // Parameters map to the server's own names: cond is sent as custInfo and startdate
                // as beginDate.
                m_Dic.Add("status", status);
                m_Dic.Add("beginDate", startdate);
                m_Dic.Add("endDate", enddate);
                m_Dic.Add("custInfo", cond);
                m_Dic.Add("currentPage", currentPage.ToString());
                m_Dic.Add("pageSize", pageSize.ToString());
                // branch is always sent, as an empty string.
                m_Dic.Add("branch", "");
                // The Loading variant also passes a status text to show while the request runs.
                string strJson = ClientSynBusiness.ZMHttpRequestLoading(Constants.SERVER_URL + "Apigetway/wechatapi/getreservelist", m_Dic, "请求中", 10);
                if (!string.IsNullOrWhiteSpace(strJson))
                {
                    JObject jo = (JObject)JsonConvert.DeserializeObject(strJson, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(jo))
                    {
                        bRet = true;
                        if (jo["data"] != null && !string.IsNullOrWhiteSpace(jo["data"].ToString()))
                        {
                            if (jo["data"]["retdata"] != null && !string.IsNullOrWhiteSpace(jo["data"]["retdata"].ToString()))
                            {
                                // The list stays null when retdata is missing or blank, but
                                // totalnum is still read below. A page with no rows therefore
                                // returns a null list alongside a count.
                                dataList = JsonConvert.DeserializeObject<ObservableCollection<ResevreModelDto>>(jo["data"]["retdata"].ToString());
                            }
                            // totalnum must be present and parse as an integer; otherwise
                            // int.Parse or the null lookup throws and the catch block fills
                            // strMsg.
                            totalCount = int.Parse(jo["data"]["totalnum"].ToString());
                        }
                    }
                    else
                    {
                        strMsg = jo["msg"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                strMsg = ex.Message;
                Log4NetService.NotesToFile("获取微信预约单列表失败:" + ex.ToString());
            }

            // Uses the four-argument result so callers get both the page of rows and the server's
            // total, which they need to compute page counts.
            return new Models.DtoModels.BusinessResult(bRet, strMsg, dataList, totalCount);
        }

        /// <summary>
        /// 取消预约
        /// </summary>
        /// <param name="billid"></param>
        /// <returns></returns>
        public Models.DtoModels.BusinessResult CancelReserve(string billid)
        {
            bool bRet = false;
            string strMsg = "";
            try
            {
                Dictionary<string, string> m_Dic = new Dictionary<string, string>();
                m_Dic.Add("billId", billid);
                // Only the bill id is sent; on success the result carries no data, so callers must
                // reload any list they display.
                string strJson = ClientSynBusiness.ZMHttpRequest(Constants.SERVER_URL + "Apigetway/wechatapi/cancelreserve", m_Dic, 0);
                if (!string.IsNullOrWhiteSpace(strJson))
                {
                    JObject jo = (JObject)JsonConvert.DeserializeObject(strJson, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(jo))
                    {
                        bRet = true;
                        return new Models.DtoModels.BusinessResult(bRet, strMsg);
                    }
                    else
                    {
                        strMsg = jo["msg"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                strMsg = ex.Message;
                Log4NetService.NotesToFile("取消预约失败:" + ex.ToString());
            }

            return new Models.DtoModels.BusinessResult(bRet, strMsg);
        }

        /// <summary>
        /// 取预约单详情
        /// </summary>
        /// <param name="billid"></param>
        /// <returns></returns>
        public Models.DtoModels.BusinessResult GetReserveInfo(string billid)
        {
            bool bRet = false;
            string strMsg = "";
            ResevreModelDto retEntity = null;
            int totalCount = 0;
            try
            {
                Dictionary<string, string> m_Dic = new Dictionary<string, string>();
                m_Dic.Add("billId", billid);
                string strJson = ClientSynBusiness.ZMHttpRequestLoading(Constants.SERVER_URL + "Apigetway/wechatapi/getreserveinfo", m_Dic, "查询中", 10);
                if (!string.IsNullOrWhiteSpace(strJson))
                {
                    JObject jo = (JObject)JsonConvert.DeserializeObject(strJson, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(jo))
                    {
                        bRet = true;
                        if (jo["data"] != null && !string.IsNullOrWhiteSpace(jo["data"].ToString()))
                        {
                            // The whole data object maps onto one ResevreModelDto, so this reply's
                            // field names must match the DTO the list endpoint fills.
                            retEntity = JsonConvert.DeserializeObject<ResevreModelDto>(jo["data"].ToString());
                        }
                    }
                    else
                    {
                        strMsg = jo["msg"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                strMsg = ex.Message;
                Log4NetService.NotesToFile("获取微信预约单列表失败:" + ex.ToString());
            }

            return new Models.DtoModels.BusinessResult(bRet, strMsg, retEntity, totalCount);
        }

        /// <summary>
        /// 预约单转开台
        /// </summary>
        /// <param name="billid"></param>
        /// <returns></returns>
        public Models.DtoModels.BusinessResult OpenTable(string billid)
        {
            bool bRet = false;
            string strMsg = "";
            try
            {
                Dictionary<string, string> m_Dic = new Dictionary<string, string>();
                m_Dic.Add("billId", billid);
                // The server performs the conversion; nothing is recorded locally. A success
                // result carries only the flag, with no table or bill data.
                string strJson = ClientSynBusiness.ZMHttpRequest(Constants.SERVER_URL + "Apigetway/wechatapi/opentable", m_Dic, 0);
                if (!string.IsNullOrWhiteSpace(strJson))
                {
                    JObject jo = (JObject)JsonConvert.DeserializeObject(strJson, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(jo))
                    {
                        bRet = true;
                        return new Models.DtoModels.BusinessResult(bRet, strMsg);
                    }
                    else
                    {
                        strMsg = jo["msg"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                strMsg = ex.Message;
                Log4NetService.NotesToFile("预约单转开台失败:" + ex.ToString());
            }

            return new Models.DtoModels.BusinessResult(bRet, strMsg);
        }

        /// <summary>
        /// 获取微信预约单列表
        /// </summary>
        /// <returns></returns>
        public Models.DtoModels.BusinessResult GetReserveList()
        {
            bool bRet = false;
            string strMsg = "";
            ObservableCollection<ResevreModelDto> dataList = null;
            int totalCount = 0;
            try
            {
                Dictionary<string, string> m_Dic = new Dictionary<string, string>();
                // Fixed filter: only status "1" and pageSize "0" are sent. There are no dates,
                // customer text, page number or branch keys, unlike the paged overload.
                m_Dic.Add("status", "1");
                m_Dic.Add("pageSize", "0");
                // Uses the plain request without a status text, unlike the paged overload, which
                // shows one while loading.
                string strJson = ClientSynBusiness.ZMHttpRequest(Constants.SERVER_URL + "Apigetway/wechatapi/getreservelist", m_Dic, 0);
                if (!string.IsNullOrWhiteSpace(strJson))
                {
                    JObject jo = (JObject)JsonConvert.DeserializeObject(strJson, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(jo))
                    {
                        bRet = true;
                        if (jo["data"] != null && !string.IsNullOrWhiteSpace(jo["data"].ToString()))
                        {
                            if (jo["data"]["retdata"] != null && !string.IsNullOrWhiteSpace(jo["data"]["retdata"].ToString()))
                            {
                                // Parsed the same way as the paged overload: the list may be null
                                // while the total is still read from totalnum.
                                dataList = JsonConvert.DeserializeObject<ObservableCollection<ResevreModelDto>>(jo["data"]["retdata"].ToString());
                            }
                            totalCount = int.Parse(jo["data"]["totalnum"].ToString());
                        }
                    }
                    else
                    {
                        strMsg = jo["msg"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                strMsg = ex.Message;
                Log4NetService.NotesToFile("获取微信预约单列表失败:" + ex.ToString());
            }

            // Returns the same result shape as the paged overload, so callers can handle both the
            // same way.
            return new Models.DtoModels.BusinessResult(bRet, strMsg, dataList, totalCount);
        }

    }
}
