/*
 * Sends reservation operations for the terminal to the back-office web service and turns each JSON
 * reply into a BusinessResult. Every method fills a form-style dictionary of string parameters,
 * posts it to a PAD_API endpoint through ClientSynBusiness, and then reads the reply's Data and
 * Message fields. Any exception is caught, logged to file and returned as the message, so callers
 * always get a result object and never an exception. Only saving a new booking and cancelling one
 * touch the local cash entries, through the pay and money-detail business objects the class holds.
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
using System.Linq;

namespace ComBusinessLayer.WebApiBusiness
{
    /// <summary>
    /// Has no state beyond the two helper objects, so the methods can be called in any order; each
    /// one is a single request and reply.
    /// </summary>
    public class ApiResevreBusiness : ComBusinessLayer.IWebApiBusiness.IApiResevreBusiness
    {
        /// <summary>
        /// Each instance builds its own helpers; ReserveSave uses both to look up the payment
        /// method and record a deposit, and CancelReserve uses the money-detail one to remove it.
        /// </summary>
        private IPayBusiness payBusiness = new PayBusiness();
        private IPCMoneyDetailBusiness pcMoneyDetailBusiness = new PCMoneyDetailBusiness();

        /// <summary>
        /// 预订房台保存接口
        /// </summary>
        /// <param name="resevreModelDto"></param>
        /// <returns>
        /// 新增时返回billid，修改时返回billid
        /// </returns>
        public BusinessResult ReserveSave(ResevreModelDto resevreModelDto)
        {
            // These defaults are what the caller gets when the reply is blank or the request
            // throws: a failure with an empty or exception message and an empty bill id.
            bool isSucc = false;
            string resultMsg = "";
            string billId = "";
            // A blank or whitespace billid means a new booking; this choice later sets the request
            // type and whether a deposit entry is written.
            bool isInsert = string.IsNullOrWhiteSpace(resevreModelDto.billid);
            try
            {

                Dictionary<string, string> param = new Dictionary<string, string>();
                param.Add("rtype", resevreModelDto.rtype);

                param.Add("rtypeval", resevreModelDto.rtypeval);
                // Dates go as text in a 24-hour, zero-padded year-month-day hours:minutes:seconds
                // pattern, and the remind time uses the same pattern.
                param.Add("arrivaltime", resevreModelDto.arrivaltime.ToString("yyyy-MM-dd HH:mm:ss"));
                param.Add("name", resevreModelDto.name);
                param.Add("sex", resevreModelDto.sex);
                param.Add("mobile", resevreModelDto.mobile);
                param.Add("downpayment", resevreModelDto.downpayment);
                param.Add("mealamt", resevreModelDto.mealamt);
                param.Add("remindtime", resevreModelDto.remindtime.ToString("yyyy-MM-dd HH:mm:ss"));
                param.Add("arrivalmin", resevreModelDto.arrivalmin);
                param.Add("arrivaltype", resevreModelDto.arrivaltype);
                param.Add("saleid", resevreModelDto.saleid);
                param.Add("salename", resevreModelDto.salename);
                param.Add("remark", resevreModelDto.remark);
                // The table count is the only numeric field converted here; money and person
                // counts already arrive as strings from the DTO.
                param.Add("tableqty", resevreModelDto.tableqty.ToString());
                param.Add("person", resevreModelDto.person);
                param.Add("billid", resevreModelDto.billid);
                // A null or empty table list leaves the key out entirely instead of sending an
                // empty array.
                if (resevreModelDto.tablelist != null && resevreModelDto.tablelist.Count > 0)
                {
                    // Each table is mapped to RTableDto with its name copied into tablename, and
                    // the list is sent as a JSON string inside one form field.
                    param.Add("tablelist", JsonConvert.SerializeObject(resevreModelDto.tablelist.Select(i => new RTableDto() { tableid = i.tableid, tablename = i.name }).ToList()));
                }
                if (resevreModelDto.productlist != null && resevreModelDto.productlist.Count > 0)
                {
                    // Products are serialized as they are, with no field mapping, and are left out
                    // when null or empty.
                    param.Add("productlist", JsonConvert.SerializeObject(resevreModelDto.productlist));
                }
                param.Add("payid", resevreModelDto.payid);
                param.Add("auth_code", resevreModelDto.auth_code);

                if ("true" == "true")
                {
                    param.Add("isPadSaveReserve", "0");
                }

                string url = BaseBusiness.Constants.SERVER_URL + "/PAD_API/ReserveSave";

                // The verb tells the request helper whether this is a create or an edit, following
                // the isInsert test above.
                string type = isInsert ? "add" : "update";
                string httpResult = ClientSynBusiness.ZMHttpRequestLoading(url, param, type, 60);
                if (!string.IsNullOrWhiteSpace(httpResult))
                {
                    // The reply is expected to be a JSON object; another shape fails the cast and
                    // ends in the catch block.
                    JObject jObject = (JObject)JsonConvert.DeserializeObject(httpResult, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(jObject))
                    {
                        isSucc = true;
                        // The bill id is read only when Data is non-blank and holds a non-blank
                        // billid; otherwise billId stays empty even though the save succeeded.
                        if (jObject["Data"] != null && !string.IsNullOrWhiteSpace(jObject["Data"].ToString()) && jObject["Data"]["billid"] != null && !string.IsNullOrWhiteSpace(jObject["Data"]["billid"].ToString()))
                        {
                            billId = jObject["Data"]["billid"].ToString();
                        }

                        // A deposit entry is written only for a new booking that names a payment
                        // method and whose down payment parses as a decimal; for example a down
                        // payment of "200.00" records 200.00 as a Reserve entry under the bill id
                        // the server just returned.
                        decimal downpayment;
                        //这时候有预订金的话就要调流水
                        if (isInsert
                            && !string.IsNullOrWhiteSpace(resevreModelDto.payid)
                            && decimal.TryParse(resevreModelDto.downpayment, out downpayment))
                        {
                            t_bi_paywayDto paywayDto = payBusiness.QueryPayway(resevreModelDto.payid);
                            //记流水
                            pcMoneyDetailBusiness.SaveFlow(EnumPCMoneyType.Reserve, billId, paywayDto, downpayment);
                        }

                        // Returning here keeps the success path apart from the shared failure
                        // return at the end of the method.
                        return new BusinessResult(isSucc, resultMsg, billId);

                    }
                    else
                    {
                        // A failed reply must carry Message; if it is missing, ToString throws and
                        // the catch block supplies the message instead.
                        resultMsg = jObject["Message"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                resultMsg = ex.Message;
                Log4NetService.NotesToFile("房台预订保存" + ex.ToString());
            }
            return new BusinessResult(isSucc, resultMsg, billId);
        }

        /// <summary>
        /// 获取预订单列表
        /// </summary>
        /// <param name="cond"></param>
        /// <param name="status"></param>
        /// <param name="startdate"></param>
        /// <param name="enddate"></param>
        /// <param name="currentPage"></param>
        /// <param name="pageSize"></param>
        /// <returns></returns>
        public BusinessResult GetReserveList(string cond, string status, string startdate, string enddate, int currentPage, int pageSize)
        {
            // On failure the list stays null and the count stays zero, so callers must allow for a
            // null collection.
            bool isSucc = false;
            string resultMsg = "";
            ObservableCollection<ResevreModelDto> resevreModelList = null;
            int totalCount = 0;

            try
            {
                Dictionary<string, string> param = new Dictionary<string, string>();
                // Filter, date range and paging values go to the server as given; this method does
                // no paging or filtering itself.
                param.Add("status", status);
                param.Add("startdate", startdate);
                param.Add("enddate", enddate);
                param.Add("cond", cond);
                param.Add("currentPage", currentPage.ToString());
                param.Add("pageSize", pageSize.ToString());
                // Marks the request as the paged terminal list, unlike the today's-list overload,
                // which sends other flags to the same endpoint.
                param.Add("type", "pad");
                string httpResult = ClientSynBusiness.ZMHttpRequestLoading(BaseBusiness.Constants.SERVER_URL + "/PAD_API/GetReserveList", param, "get", 10);
                if (!string.IsNullOrWhiteSpace(httpResult))
                {
                    JObject jObject = (JObject)JsonConvert.DeserializeObject(httpResult, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(jObject))
                    {
                        isSucc = true;
                        if (jObject["Data"] != null && !string.IsNullOrWhiteSpace(jObject["Data"].ToString()))
                        {
                            // Rows come from Data.Table; when Table is absent the list stays null,
                            // but the count below is still read.
                            if (jObject["Data"]["Table"] != null && !string.IsNullOrWhiteSpace(jObject["Data"]["Table"].ToString()))
                            {
                                resevreModelList = JsonConvert.DeserializeObject<ObservableCollection<ResevreModelDto>>(jObject["Data"]["Table"].ToString());
                            }
                            // Data.count must be present and an integer; otherwise the exception
                            // goes to the catch block, which sets the message but leaves isSucc as
                            // it already is.
                            totalCount =int.Parse(jObject["Data"]["count"].ToString());
                        }
                    }
                    else
                    {
                        resultMsg = jObject["Message"].ToString();
                    }

                }
            }
            catch (Exception ex)
            {
                resultMsg = ex.Message;
                Log4NetService.NotesToFile("房台预订列表" + ex.ToString());
            }
            return new BusinessResult(isSucc, resultMsg, resevreModelList, totalCount);

        }


        /// <summary>
        /// 取消预订单
        /// </summary>
        /// <param name="resevreModelDto"></param>
        /// <returns></returns>
        public BusinessResult CancelReserve(ResevreModelDto resevreModelDto)
        {
            // Cancelling sends only the bill id; the rest of the DTO is used only for its bill
            // number when removing the cash entry.
            bool isSucc = false;
            string resultMsg = "";

            try
            {
                Dictionary<string, string> param = new Dictionary<string, string>();
                param.Add("billid", resevreModelDto.billid);
                // Uses the plain request helper rather than the loading variant used by the save
                // and paged list calls.
                string httpResult = ClientSynBusiness.ZMHttpRequest(BaseBusiness.Constants.SERVER_URL + "/PAD_API/CancelReserve", param, 0);
                if (!string.IsNullOrWhiteSpace(httpResult))
                {
                    JObject jObject = (JObject)JsonConvert.DeserializeObject(httpResult, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(jObject))
                    {
                        isSucc = true;
                        // The local cash entry is removed only after the server confirms the
                        // cancel, and only when the booking has a bill number; a server failure
                        // leaves local entries untouched.
                        if (!string.IsNullOrWhiteSpace(resevreModelDto.billno))
                        {
                            //记录流水
                            if (pcMoneyDetailBusiness.DeleteFlow(resevreModelDto.billno))
                            {
                                // Whether DeleteFlow succeeds or not only changes the log line;
                                // the cancel is still reported as successful to the caller.
                                Log4NetService.NotesToFile("【预订取消】预订金退款收银流水保存成功！");
                            }
                            else
                            {
                                Log4NetService.NotesToFile("【预订取消】预订金退款收银流水保存失败！");
                            }
                        }


                        return new BusinessResult(isSucc, resultMsg);

                    }
                    else
                    {
                        resultMsg = jObject["Message"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                resultMsg = ex.Message;
                Log4NetService.NotesToFile("房台预订取消" + ex.ToString());
            }
            return new BusinessResult(isSucc, resultMsg);
        }

        /// <summary>
        /// 获取预订房台信息
        /// </summary>
        /// <param name="billid"></param>
        /// <returns></returns>
        public BusinessResult GetReserveInfo(string billid)
        {
            // The DTO stays null when the reply is empty or Data is blank, and the count passed
            // back is always zero.
            bool isSucc = false;
            string resultMsg = "";
            ResevreModelDto resevreModelDto = null;
            int totalCount = 0;

            try
            {
                Dictionary<string, string> param = new Dictionary<string, string>();
                param.Add("billid", billid);
                string httpResult = ClientSynBusiness.ZMHttpRequestLoading(BaseBusiness.Constants.SERVER_URL + "/PAD_API/GetReserveInfo", param, "get", 10);
                if (!string.IsNullOrWhiteSpace(httpResult))
                {
                    JObject jObject = (JObject)JsonConvert.DeserializeObject(httpResult, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(jObject))
                    {
                        isSucc = true;
                        if (jObject["Data"] != null && !string.IsNullOrWhiteSpace(jObject["Data"].ToString())
                            && jObject["Data"] != null && !string.IsNullOrWhiteSpace(jObject["Data"].ToString()))
                        {
                            // The whole Data object is read as one booking, unlike the list calls,
                            // which read Data.Table.
                            resevreModelDto = JsonConvert.DeserializeObject<ResevreModelDto>(jObject["Data"].ToString());
                        }
                    }
                    else
                    {
                        resultMsg = jObject["Message"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                resultMsg = ex.Message;
                Log4NetService.NotesToFile("查询房台预订信息" + ex.ToString());
            }
            return new BusinessResult(isSucc, resultMsg, resevreModelDto, totalCount);

        }

        /// <summary>
        /// 房台预订开台
        /// </summary>
        /// <param name="billid"></param>
        /// <returns></returns>
        public BusinessResult OpenTable(string billid)
        {
            // Opening a table reports only success or the server's message; no data from the reply
            // is kept.
            bool isSucc = false;
            string resultMsg = "";

            try
            {
                Dictionary<string, string> param = new Dictionary<string, string>();
                param.Add("billid", billid);
                string httpResult = ClientSynBusiness.ZMHttpRequest(BaseBusiness.Constants.SERVER_URL + "/PAD_API/OpenTable", param, 0);
                if (!string.IsNullOrWhiteSpace(httpResult))
                {
                    JObject jObject = (JObject)JsonConvert.DeserializeObject(httpResult, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(jObject))
                    {
                        isSucc = true;
                        // Any reply that is not a success, including a blank one, falls through to
                        // the failure result below.
                        return new BusinessResult(isSucc, resultMsg);
                    }
                    else
                    {
                        resultMsg = jObject["Message"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                resultMsg = ex.Message;
                Log4NetService.NotesToFile("房台预订开台" + ex.ToString());
            }
            return new BusinessResult(isSucc, resultMsg);
        }

        /// <summary>
        /// 当日房台预订
        /// </summary>
        /// <returns></returns>
        public BusinessResult GetReserveList()
        {
            // Takes no filters or paging; the server picks the bookings from the flags sent below
            // and replies in the same Data.Table plus count shape as the paged overload.
            bool isSucc = false;
            string resultMsg = "";
            ObservableCollection<ResevreModelDto> resevreModelList = null;
            int totalCount = 0;

            try
            {
                Dictionary<string, string> param = new Dictionary<string, string>();
                // These flag values go as constant strings to the shared GetReserveList endpoint
                // and are what set this call apart from the paged request.
                param.Add("today", "0");
                param.Add("type", "int");
                string httpResult = ClientSynBusiness.ZMHttpRequest(BaseBusiness.Constants.SERVER_URL + "/PAD_API/GetReserveList", param, 0);
                if (!string.IsNullOrWhiteSpace(httpResult))
                {
                    JObject jObject = (JObject)JsonConvert.DeserializeObject(httpResult, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(jObject))
                    {
                        isSucc = true;
                        if (jObject["Data"] != null && !string.IsNullOrWhiteSpace(jObject["Data"].ToString()))
                        {
                            if (jObject["Data"]["Table"] != null && !string.IsNullOrWhiteSpace(jObject["Data"]["Table"].ToString()))
                            {
                                resevreModelList = JsonConvert.DeserializeObject<ObservableCollection<ResevreModelDto>>(jObject["Data"]["Table"].ToString());
                            }
                            // As in the paged overload, a missing or non-integer count is handled
                            // by the catch block while isSucc keeps its value.
                            totalCount = int.Parse(jObject["Data"]["count"].ToString());
                        }
                    }
                    else
                    {
                        resultMsg = jObject["Message"].ToString();
                    }

                }
            }
            catch (Exception ex)
            {
                resultMsg = ex.Message;
                Log4NetService.NotesToFile("房台预订列表" + ex.ToString());
            }
            return new BusinessResult(isSucc, resultMsg, resevreModelList, totalCount);
        }

        /// <summary>
        /// 根据到店时间取得预订单信息
        /// </summary>
        /// <param name="arrivaltime"></param>
        /// <param name="tablelist"></param>
        /// <returns></returns>
        public BusinessResult ToTableAboutTime(DateTime arrivaltime, List<tableMasterTmpDto> tablelist)
        {
            // Returns a data payload only on the early return below; every other path returns just
            // the flag and message.
            bool isSucc = false;
            string resultMsg = "";

            try
            {
                Dictionary<string, string> param = new Dictionary<string, string>();
                // The arrival time uses the same 24-hour text pattern as ReserveSave, so the
                // server gets both in the same form.
                param.Add("arrivaltime", arrivaltime.ToString("yyyy-MM-dd HH:mm:ss"));
                // Only the table ids are sent, as a JSON array of objects with a single tableid
                // field; a null table list throws here and is reported through the catch block.
                param.Add("tablelist", JsonConvert.SerializeObject(tablelist.Select(i => new { tableid = i.tableid })));
                string httpResult = ClientSynBusiness.ZMHttpRequest(BaseBusiness.Constants.SERVER_URL + "/PAD_API/ToTableAboutTime", param, 0);
                if (!string.IsNullOrWhiteSpace(httpResult))
                {
                    JObject jObject = (JObject)JsonConvert.DeserializeObject(httpResult, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(jObject))
                    {
                        isSucc = true;
                        if (jObject["Data"] != null && !string.IsNullOrWhiteSpace(jObject["Data"].ToString()))
                        {
                            // Data here is a plain array of bookings, not the Table plus count
                            // shape of the list calls, so it is read straight into a list.
                            List<ResevreModelDto> resevreModelList = JsonConvert.DeserializeObject<List<ResevreModelDto>>(jObject["Data"].ToString());
                            return new BusinessResult(isSucc, resultMsg, resevreModelList);
                        }
                    }
                    else
                    {
                        resultMsg = jObject["Message"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                resultMsg = ex.Message;
                Log4NetService.NotesToFile("房台预订开台" + ex.ToString());
            }
            // A successful reply with blank Data also ends here, so callers can get success with
            // no booking list attached.
            return new BusinessResult(isSucc, resultMsg);
        }
    }
}
