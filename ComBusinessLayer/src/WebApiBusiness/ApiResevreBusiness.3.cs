/*
 * Client-side wrappers for the server's reservation endpoints, plus a local record of a new
 * reservation's deposit. Each method follows the same path: it builds a string-keyed parameter
 * dictionary, sends it with the request helpers brought in by the static ClientSynBusiness import,
 * parses the JSON reply into a JObject, checks it with ClientSynBusiness.isSuccess, and wraps the
 * outcome in a BusinessResult. A blank reply returns failure with an empty message, a rejected
 * reply returns the server's RESULT_MSG, and an exception is logged and its message returned. Only
 * ReserveSave uses the two instance fields, to record the deposit flow after the server accepts a
 * new reservation.
 */
using AutoMapper;
using Com.Utils;
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer.IWebApiBusiness;
using Models;
using Models.DtoModels;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SeviceLayer;
using SeviceLayer.IBaseService;
using SeviceLayer.Local_SqliteService;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using static ComBusinessLayer.WebApiBusiness.ClientSynBusiness;

namespace ComBusinessLayer.WebApiBusiness
{
    public class ApiResevreBusiness : IApiResevreBusiness
    {
        // 支付业务
        private IPayBusiness _payBusiness = new PayBusiness();

        // 门店回款流水
        private IPCMoneyDetailBusiness _pCMoneyDetailBusiness = new PCMoneyDetailBusiness();

        /// <summary>
        /// 保存预约
        /// </summary>
        /// <param name="resevreModelDto"></param>
        public BusinessResult ReserveSave(ResevreModelDto resevreModelDto)
        {
            // These defaults are what the caller gets when the server returns a blank reply:
            // failure, an empty message and an empty bill number.
            bool isSuccess = false;
            String errMsg = "";
            string billno = "";
            // A blank billid means a new reservation and a filled one means an edit. Only a new
            // reservation writes a deposit flow entry below, so editing an existing bill never
            // adds a second entry.
            bool isFirstReserve = string.IsNullOrWhiteSpace(resevreModelDto.billid);
            try
            {
                // Every value is sent as a string. Both times use a fixed 24-hour pattern, so 2:30
                // pm has the time part "14:30:00" whatever the machine's culture format is.
                Dictionary<string, string> paramdictionary = new Dictionary<string, string>
                {
                    { "rtype", resevreModelDto.rtype },
                    { "rtypeval", resevreModelDto.rtypeval },
                    { "arrivaltime", resevreModelDto.arrivaltime.ToString("yyyy-MM-dd HH:mm:ss") },
                    { "name", resevreModelDto.name },
                    { "sex", resevreModelDto.sex },
                    { "mobile", resevreModelDto.mobile },
                    { "downpayment", resevreModelDto.downpayment},
                    { "mealamt", resevreModelDto.mealamt},
                    { "remindtime", resevreModelDto.remindtime.ToString("yyyy-MM-dd HH:mm:ss")},
                    { "arrivalmin", resevreModelDto.arrivalmin},
                    { "arrivaltype", resevreModelDto.arrivaltype},
                    { "saleid", resevreModelDto.saleid},
                    { "salename", resevreModelDto.salename},
                    { "remark", resevreModelDto.remark},
                    { "tableqty", resevreModelDto.tableqty.ToString()},
                    { "person", resevreModelDto.person},
                    { "billid", resevreModelDto.billid}
                };
                // The tablelist key is added only for a non-empty list, so an empty or null list
                // leaves the key out. Each table is reduced to its id, and its name is sent under
                // tablename.
                if (resevreModelDto.tablelist != null && resevreModelDto.tablelist.Count > 0)
                {
                    paramdictionary.Add("tablelist", JsonConvert.SerializeObject(resevreModelDto.tablelist.Select(i => new RTableDto
                    {
                        tableid = i.tableid,
                        tablename = i.name
                    }).ToList()));
                }
                // The products are serialized as they are, and the key is left out when the list
                // is null or empty.
                if (resevreModelDto.productlist != null && resevreModelDto.productlist.Count > 0)
                {
                    paramdictionary.Add("productlist", JsonConvert.SerializeObject(resevreModelDto.productlist));
                }
                // payid and auth_code are always added, even when null or blank. The server
                // receives the keys either way.
                paramdictionary.Add("payid", resevreModelDto.payid);
                paramdictionary.Add("auth_code", resevreModelDto.auth_code);
                // This is the only call that passes a third argument (60); the other requests use
                // the helper's two-argument form.
                string result = ZMHttpRequest(Constants.SERVER_URL + "/api/reserve/reserveSave", paramdictionary, 60);
                if (!string.IsNullOrWhiteSpace(result))
                {
                    // A reply that is valid JSON but not an object (an array, for example) fails
                    // this cast. The catch below handles it and returns failure.
                    JObject obj = (JObject)JsonConvert.DeserializeObject(result, JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(obj))
                    {
                        isSuccess = true;
                        // The bill number is taken only when the data node and its bill number are
                        // present and non-blank. Otherwise the save still counts as a success, and
                        // billno stays "".
                        if (obj[Constants.RESULT_DATA] != null && !string.IsNullOrWhiteSpace(obj[Constants.RESULT_DATA].ToString()) && obj[Constants.RESULT_DATA][Constants.BILL_NO] != null && !string.IsNullOrWhiteSpace(obj[Constants.RESULT_DATA][Constants.BILL_NO].ToString()))
                        {
                            billno = obj[Constants.RESULT_DATA][Constants.BILL_NO].ToString();
                        }
                        // This receives the parsed deposit amount when TryParse succeeds.
                        decimal payamt;
                        // A flow entry is written only when all three hold. For example, a new
                        // bill with a payid and downpayment "50.00" records 50.00. A downpayment
                        // of "" or "abc" fails TryParse, so nothing is recorded and the call still
                        // succeeds.
                        if (isFirstReserve && !string.IsNullOrWhiteSpace(resevreModelDto.payid) && decimal.TryParse(resevreModelDto.downpayment, out payamt))
                        {
                            // 查询支付方式
                            t_bi_paywayDto t_Bi_PaywayDto = _payBusiness.QueryPayway(resevreModelDto.payid);
                            // isSuccess is already true here. If the payment lookup or SaveFlow
                            // throws, the catch returns success together with that exception's
                            // message and the bill number.
                            _pCMoneyDetailBusiness.SaveFlow(EnumPCMoneyType.Reserve, billno, t_Bi_PaywayDto, payamt);
                        }
                        // This early return skips the shared return at the end. On success, errMsg
                        // is still "".
                        return new BusinessResult(isSuccess, errMsg, billno);
                    }
                    else
                    {
                        // If the reply has no RESULT_MSG, ToString throws on null. The catch then
                        // returns the exception message instead.
                        errMsg = obj[Constants.RESULT_MSG].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                errMsg = ex.Message;
                // The full exception, including its stack trace, goes to the log file. The caller
                // sees only ex.Message.
                Log4NetService.NotesToFile("客户端请求服务端异常：" + ex.ToString());
            }
            return new BusinessResult(isSuccess, errMsg, billno);
        }

        /// <summary>
        /// 获取预点单列表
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
            bool isSuccess = false;
            String errMsg = "";
            ObservableCollection<ResevreModelDto> reserveLists = null;
            int totalcount = 0;
            try
            {
                // The filter and paging values are passed through unchanged. The page numbers are
                // turned into strings, and no range check is done here.
                Dictionary<string, string> paramdictionary = new Dictionary<string, string>
                {
                    { "status", status},
                    { "startdate", startdate},
                    { "enddate", enddate},
                    { "cond", cond},
                    { "currentPage", currentPage.ToString()},
                    { "pageSize", pageSize.ToString()},
                };
                // Same endpoint as the parameterless GetReserveList, but sent through
                // ZMHttpRequestLoading and with dates and paging included.
                string result = ZMHttpRequestLoading(Constants.SERVER_URL + "/api/reserve/queryBookingTableList", paramdictionary);
                if (!string.IsNullOrWhiteSpace(result))
                {
                    JObject obj = (JObject)JsonConvert.DeserializeObject(result, JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(obj))
                    {
                        isSuccess = true;
                        if (obj[Constants.RESULT_DATA] != null && !string.IsNullOrWhiteSpace(obj[Constants.RESULT_DATA].ToString()))
                        {
                            // If the data node has no records, the list stays null while isSuccess
                            // is true. Callers must handle a null collection on success.
                            if (obj[Constants.RESULT_DATA][Constants.RECORDS] != null && !string.IsNullOrWhiteSpace(obj[Constants.RESULT_DATA][Constants.RECORDS].ToString()))
                            {
                                reserveLists = JsonConvert.DeserializeObject<ObservableCollection<ResevreModelDto>>(obj[Constants.RESULT_DATA][Constants.RECORDS].ToString());
                            }
                            // int.Parse throws if TOTALCOUNT is missing or not a number. The catch
                            // then returns isSuccess true, any records already parsed, a total of
                            // 0 and the exception message.
                            totalcount = int.Parse(obj[Constants.RESULT_DATA][Constants.TOTALCOUNT].ToString());
                        }
                    }
                    else
                    {
                        errMsg = obj[Constants.RESULT_MSG].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                errMsg = ex.Message;
                Log4NetService.NotesToFile("客户端请求服务端异常：" + ex.ToString());
            }
            return new BusinessResult(isSuccess, errMsg, reserveLists, totalcount);
        }

        /// <summary>
        /// 取消预定
        /// </summary>
        /// <param name="billid"></param>
        /// <returns></returns>
        public BusinessResult CancelReserve(String billid)
        {
            bool isSuccess = false;
            String errMsg = "";
            try
            {
                // Only the bill id is sent. A null or blank id is passed on for the server to
                // judge.
                Dictionary<string, string> paramdictionary = new Dictionary<string, string>
                {
                    { "billid", billid}
                };
                // The reply carries no data back. Success depends only on isSuccess.
                string result = ZMHttpRequest(Constants.SERVER_URL + "/api/reserve/cancelReserve", paramdictionary);
                if (!string.IsNullOrWhiteSpace(result))
                {
                    JObject obj = (JObject)JsonConvert.DeserializeObject(result, JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(obj))
                    {
                        isSuccess = true;
                        return new BusinessResult(isSuccess, errMsg);
                    }
                    else
                    {
                        errMsg = obj[Constants.RESULT_MSG].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                errMsg = ex.Message;
                Log4NetService.NotesToFile("客户端请求服务端异常" + ex.ToString());
            }
            return new BusinessResult(isSuccess, errMsg);
        }

        /// <summary>
        /// 查询预约信息
        /// </summary>
        /// <param name="billid"></param>
        /// <returns></returns>
        public BusinessResult GetReserveInfo(String billid)
        {
            bool isSuccess = false;
            String errMsg = "";

            ResevreModelDto resevreModelDto = null;
            // Nothing here assigns this value, so the result always carries a total of 0.
            int totalcount = 0;
            try
            {
                Dictionary<string, string> paramdictionary = new Dictionary<string, string>
                {
                    { "billid", billid}
                };
                string result = ZMHttpRequestLoading(Constants.SERVER_URL + "/api/reserve/getReserveInfo", paramdictionary);
                if (!string.IsNullOrWhiteSpace(result))
                {
                    JObject obj = (JObject)JsonConvert.DeserializeObject(result, JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(obj))
                    {
                        isSuccess = true;
                        if (obj[Constants.RESULT_DATA] != null && !string.IsNullOrWhiteSpace(obj[Constants.RESULT_DATA].ToString())
                            && obj[Constants.RESULT_DATA] != null && !string.IsNullOrWhiteSpace(obj[Constants.RESULT_DATA].ToString()))
                        {
                            // The whole data node is deserialized into one reservation. It stays
                            // null when the node is absent or blank, even though the call
                            // succeeded.
                            resevreModelDto = JsonConvert.DeserializeObject<ResevreModelDto>(obj[Constants.RESULT_DATA].ToString());
                        }
                    }
                    else
                    {
                        errMsg = obj[Constants.RESULT_MSG].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                errMsg = ex.Message;
                Log4NetService.NotesToFile("客户端请求服务端异常" + ex.ToString());
            }
            return new BusinessResult(isSuccess, errMsg, resevreModelDto, totalcount);
        }

        /// <summary>
        /// 预约开台
        /// </summary>
        /// <param name="billid"></param>
        /// <returns></returns>
        public BusinessResult OpenTable(String billid)
        {
            bool isSuccess = false;
            String errMsg = "";
            try
            {
                // Only the bill id is sent, and a successful reply returns no data.
                Dictionary<string, string> paramdictionary = new Dictionary<string, string>
                {
                    { "billid", billid}
                };
                // Uses the plain ZMHttpRequest like CancelReserve. Only the query methods taking a
                // bill id or filters use the Loading variant.
                string result = ZMHttpRequest(Constants.SERVER_URL + "/api/reserve/opentable", paramdictionary);
                if (!string.IsNullOrWhiteSpace(result))
                {
                    JObject obj = (JObject)JsonConvert.DeserializeObject(result, JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(obj))
                    {
                        isSuccess = true;
                        return new BusinessResult(isSuccess, errMsg);
                    }
                    else
                    {
                        errMsg = obj[Constants.RESULT_MSG].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                errMsg = ex.Message;
                Log4NetService.NotesToFile("客户端请求服务端异常" + ex.ToString());
            }

            return new BusinessResult(isSuccess, errMsg);
        }

        /// <summary>
        /// 获取预约单列表
        /// </summary>
        public BusinessResult GetReserveList()
        {
            bool isSuccess = false;
            String errMsg = "";
            ObservableCollection<ResevreModelDto> reserveLists = null;
            int totalcount = 0;
            try
            {
                // Fixed filter: status "ing" and an empty condition. No dates, currentPage or
                // pageSize are sent, so paging is left to the server.
                Dictionary<string, string> paramdictionary = new Dictionary<string, string>
                {
                    { "status", "ing"},
                    { "cond", "" },
                };
                // Sent through ZMHttpRequest, unlike the filtered overload, which uses
                // ZMHttpRequestLoading.
                string result = ZMHttpRequest(Constants.SERVER_URL + "/api/reserve/queryBookingTableList", paramdictionary);
                if (!string.IsNullOrWhiteSpace(result))
                {
                    JObject obj = (JObject)JsonConvert.DeserializeObject(result, JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(obj))
                    {
                        isSuccess = true;
                        if (obj[Constants.RESULT_DATA] != null && !string.IsNullOrWhiteSpace(obj[Constants.RESULT_DATA].ToString()))
                        {
                            // As in the filtered overload, missing records leave the list null on
                            // a successful reply.
                            if (obj[Constants.RESULT_DATA][Constants.RECORDS] != null && !string.IsNullOrWhiteSpace(obj[Constants.RESULT_DATA][Constants.RECORDS].ToString()))
                            {
                                reserveLists = JsonConvert.DeserializeObject<ObservableCollection<ResevreModelDto>>(obj[Constants.RESULT_DATA][Constants.RECORDS].ToString());
                            }
                            // A missing or non-numeric TOTALCOUNT throws here. The catch returns
                            // success with the parsed list, a total of 0 and the exception
                            // message.
                            totalcount = int.Parse(obj[Constants.RESULT_DATA][Constants.TOTALCOUNT].ToString());
                        }
                    }
                    else
                    {
                        errMsg = obj[Constants.RESULT_MSG].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                errMsg = ex.Message;
                Log4NetService.NotesToFile("客户端请求服务端异常" + ex.ToString());
            }

            return new BusinessResult(isSuccess, errMsg, reserveLists, totalcount);
        }
    }
}
