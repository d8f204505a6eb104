/*
 * Talks to the takeout service over HTTP and turns its JSON replies into BusinessResult or
 * BusunessResult values, so no exception ever leaves these methods. GetTakeOutOrderDetail and
 * IgnoreTakeOutOrder send the same order identifiers to Constants.TakeOutURI endpoints, together
 * with the GetSID and GetPWD credentials, all wrapped in one form field named data.
 * AutomaticOrderTaking calls ConfirmOrder first. Only if that succeeds does it check
 * getLocalBillCount before calling SaveBill, so an order already booked locally is not booked
 * twice. QueryOrder asks Constants.SERVER_URL for orders between two dates, and each call logs the
 * reply text through Log4NetService.
 */
using AutoMapper;
using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer.IWebApiBusiness;
using ComBusinessLayer.WebApiBusiness;
using Models;
using Models.ClientModels;
using Models.DBModels;
using Models.DtoModels;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SeviceLayer;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ComBusinessLayer.BaseBusiness
{
    public partial class TakeOutBusiness : ITakeOutBusiness
    {
        /// <summary>
        /// 外卖 ：线上获取订单详情
        /// </summary>
        /// <param name="orderMaster"></param>
        /// <returns></returns>
        public BusinessResult GetTakeOutOrderDetail(t_takeout_order_master_ModelDto orderMaster)
        {
            // Success stays false and OrderDetail stays null unless the reply passes isSuccessOne,
            // so an empty reply gives a failed result with an empty message.
            bool Success = false;
            string Message = String.Empty;
            List<t_takeout_order_detail_Model> OrderDetail = null;
            try
            {
                // The order's takeout, id, orderid and shopid are serialized with the credentials
                // into one JSON string, which the server receives as the value of the single form
                // field data.
                string postdata = JsonConvert.SerializeObject(new Dictionary<string, object>
                {
                    { "takeout",orderMaster.takeout},
                    {"sid" ,GetSID()},
                    { "pwd",GetPWD()},
                    { "id",orderMaster.id},
                    { "orderid", orderMaster.orderid},
                    { "shopid", orderMaster.shopid}
                });
                Dictionary<string, string> parameter = new Dictionary<string, string> { { "data", postdata } };
                // HttpUtils.request takes parallel key and value arrays, so the dictionary is
                // split into two; with its one entry both arrays have length one and stay aligned.
                string[] keys = parameter.Keys.ToArray();
                string[] values = parameter.Values.ToArray();
                String reqUrl = Constants.TakeOutURI + "/api/synPer/getTakeoutOrderDetailInfo.action";
                Log4NetService.NotesToFile("获取外卖订单详情URL");
                String resultStr = HttpUtils.request(reqUrl, keys, values, 100);
                Log4NetService.NotesToFile("获取外卖订单详情：返回内容：" + resultStr);
                // A blank or whitespace reply skips parsing and returns Success false with an
                // empty Message.
                if (!String.IsNullOrWhiteSpace(resultStr))
                {
                    JObject resultObj = JsonConvert.DeserializeObject<JObject>(resultStr, ClientSynBusiness.JsonSeriSetting);
                    // This service is judged by isSuccessOne, while QueryOrder uses isSuccess for
                    // its own server.
                    if (ClientSynBusiness.isSuccessOne(resultObj))
                    {
                        Success = true;
						// A successful reply whose datas is missing or blank still returns Success
						// true with a null OrderDetail, so callers must check the data for null
						// even on success.
						if (resultObj["datas"] != null && !String.IsNullOrWhiteSpace(resultObj["datas"].ToString()))
                        {
                            var expand = orderMaster.IsSelected;
                            // The datas token is turned back into text and deserialized a second
                            // time as a list of detail models, using the shared JsonSeriSetting.
                            OrderDetail = JsonConvert.DeserializeObject<List<t_takeout_order_detail_Model>>(resultObj["datas"].ToString(), ClientSynBusiness.JsonSeriSetting);
                        }
                    }
                    else
                    {
                        // On a failure reply, the server's errMsg becomes the result message.
                        Message = resultObj["errMsg"].ToString();
                    }
                }
            }
            catch(Exception ex)
            {
                // Any exception, including a parse error or a missing errMsg token, becomes a
                // failed result carrying the exception message, and the full exception text is
                // logged.
                Message = ex.Message;
                Log4NetService.NotesToFile("获取外卖订单详情异常：" + ex.ToString());
            }
            return new BusinessResult(Success, Message, OrderDetail);
        }

        /// <summary>
        /// Sends the same payload as GetTakeOutOrderDetail, but to the ignore endpoint; a success
        /// reply only sets the flag, and nothing is read from its data.
        /// </summary>
        public BusinessResult IgnoreTakeOutOrder(t_takeout_order_master_ModelDto orderMaster)
        {
            bool Success = false;
            string Message = String.Empty;
            List<t_takeout_order_detail_Model> OrderDetail = null;
            try
            {
                string postdata = JsonConvert.SerializeObject(new Dictionary<string, object>
                {
                    { "takeout",orderMaster.takeout},
                    {"sid" ,GetSID()},
                    { "pwd",GetPWD()},
                    { "id",orderMaster.id},
                    { "orderid", orderMaster.orderid},
                    { "shopid", orderMaster.shopid}
                });
                Dictionary<string, string> parameter = new Dictionary<string, string> { { "data", postdata } };
                string[] keys = parameter.Keys.ToArray();
                string[] values = parameter.Values.ToArray();
                String reqUrl = Constants.TakeOutURI + "/api/synPer/ignoreTakeoutOrderByApp.action";
                Log4NetService.NotesToFile("退单URL");
                String resultStr = HttpUtils.request(reqUrl, keys, values, 100);
                Log4NetService.NotesToFile("退单：返回内容：" + resultStr);
                if (!String.IsNullOrWhiteSpace(resultStr))
                {
                    JObject resultObj = JsonConvert.DeserializeObject<JObject>(resultStr, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccessOne(resultObj))
                    {
                        Success = true;
                    }
                    else
                    {
                        Message = resultObj["errMsg"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                Message = ex.Message;
                Log4NetService.NotesToFile("退单异常：" + ex.ToString());
            }
            return new BusinessResult(Success, Message, OrderDetail);
        }
        public string ElmTokenFlag = "";
        public string MeituanTokenFlag = "";
        public string JDDJTokenFlag = "";
        /// <summary>
        /// Built from Constants.SERVER_URL once, when each instance is constructed.
        /// </summary>
        public string CallBackURL = Constants.SERVER_URL+"/api/synPer/taskeout/callback2.action";
        /// <summary>
        /// Each TakeOutBusiness instance creates its own set of business and print service objects
        /// rather than sharing them.
        /// </summary>
        private IParamBusiness paramBusiness = new ParamBusiness();
        private IProductBusiness productBusiness = new ProductBusiness();
        private IPayBusiness payBusiness = new PayBusiness();
        private ISaleMasterBusiness saleMasterBusiness = new SaleMasterBusiness();
        private IProductWarnBusiness productWarnbusiness = new ProductWarnBusiness();
        private IApiProductWarnBusiness ApiProductWarnbusiness = new ApiProductWarnBusiness();
        private IPrintService printService = new PrintService();
        private IPrnModelBusiness PrnModelBusiness = new PrnModelBusiness();
        private IApiPrintBusiness ApiPrintBusiness = new ApiPrintBusiness();
        private List<t_takeout_order_master_ModelDto> UnAcceptTakeoutOrderCache = new List<t_takeout_order_master_ModelDto>();//待接单外卖订单缓存
        private List<t_takeout_order_master_ModelDto> AcceptTakeoutOrderCache = new List<t_takeout_order_master_ModelDto>();//已接单外卖订单缓存
        /// <summary>
        /// 自动接单处理
        /// </summary>
        /// <param name="selectOrder"></param>
        /// <returns></returns>
        public BusinessResult AutomaticOrderTaking(t_takeout_order_master_ModelDto selectOrder)
        {
            // ConfirmOrder runs first; if it fails, no local bill is checked or saved, and its
            // message is passed back to the caller.
            var businessResult = ConfirmOrder(selectOrder);
            if (businessResult.Success)
            {
                // Orders with paytype 1 are confirmed but return success at once, without any
                // local bill.
                if (selectOrder.paytype == 1)
                {
                    //自动接单不处理账单
                    //支付方式待确认，不进现有数据库
                    return new BusinessResult(true, "");
                }
                // billType comes from takeout: takeout 1 gives 6, takeout 2 gives 5, and any other
                // value leaves 0, which is then passed to the lookup unchanged.
                int billType = 0;
                //外卖线上支付的转换一下业务类型
                if (selectOrder.takeout == 1)
                {
                    billType = 6;
                }
                else if (selectOrder.takeout == 2)
                {
                    billType = 5;
                }
                // Duplicate guard: if getLocalBillCount finds any bill for this orderview and bill
                // type, the call returns success without saving, so a repeated call books the
                // order only once.
                if (getLocalBillCount(selectOrder.orderview, billType) > 0)
                {
                    Log4NetService.NotesToFile("外卖订单[" + selectOrder.orderview + "][" + selectOrder.orderstatusText + "]已经下账");
                    return new BusinessResult(true, "");
                }
                else if (selectOrder.detail == null || selectOrder.detail.Count <= 0)
                {
                    
                    // An order with no detail lines cannot be booked, so it is reported as a
                    // failure; this check comes only after the duplicate check has passed.
                    Log4NetService.NotesToFile("外卖订单[" + selectOrder.orderview + "]不存在");
                    return new BusinessResult(false, "外卖订单[" + selectOrder.orderview + "]不存在，请仔细核查");
                }
                // SaveBill is called with two null arguments, and a false return becomes a message
                // asking the user to restart and try again.
                if (SaveBill(selectOrder, null, null))
                {
                    return new BusinessResult(true, "");
                }
                else
                {
                    Log4NetService.NotesToFile("外卖订单落账失败：" + selectOrder.orderview);
                    return new BusinessResult(false, "订单落账失败，请重启软件再试：" + selectOrder.orderview);
                }
            }
            else
            {
                Log4NetService.NotesToFile("接单处理失败：" + businessResult.Message);
                return new BusinessResult(false, businessResult.Message);
            }
        }
        /// <summary>
        /// 【饿了么、美团在线支付账单】账单查询和同步
        /// </summary>
        /// <param name="startDate"></param>
        /// <param name="endDate"></param>
        /// <returns></returns>
        public BusunessResult QueryOrder(DateTime startDate,DateTime endDate)
        {
            bool Success = false;
            string Message = String.Empty;
            int SynsCount = 0;
            // orders starts as an empty list, so a failure, an empty reply or missing datas all
            // return an empty list rather than null.
            List<t_takeout_order_master_ModelDto> orders = new List<t_takeout_order_master_ModelDto>();

            try
            {
                // Both dates are sent as yyyy-MM-dd text, so the time of day is dropped; a start
                // at 23:59 is sent as that calendar day only.
                Dictionary<string, string> parameter = new Dictionary<string, string> {
                    { "startDate",startDate.ToString("yyyy-MM-dd")},
                    { "endDate", endDate.ToString("yyyy-MM-dd")}
                };
                string goStr = Constants.SERVER_URL + "/api/command/queryTakeoutOrder.action";
                Log4NetService.NotesToFile("查询外卖订单业务URL");
                // Unlike the detail and ignore calls, this request goes through
                // ClientSynBusiness.ZMHttpRequest with the plain dictionary, and its reply is
                // judged by isSuccess.
                String result = ClientSynBusiness.ZMHttpRequest(goStr, parameter);
                Log4NetService.NotesToFile("查询外卖订单业务，返回内容：" + result);
                if(!string.IsNullOrWhiteSpace(result))
                {
                    JObject resultObj = JsonConvert.DeserializeObject<JObject>(result, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(resultObj))
                    {
                        Success = true;
                        if (resultObj["datas"] != null && !String.IsNullOrWhiteSpace(resultObj["datas"].ToString()))
                        {
                            orders = JsonConvert.DeserializeObject<List<t_takeout_order_master_ModelDto>>(resultObj["datas"].ToString(), ClientSynBusiness.JsonSeriSetting);
                        }
                    }
                    else
                    {
                        Message = resultObj["errMsg"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception here sets only the message and is not logged, unlike in the other
                // two request methods.
                Message = ex.Message;
            }
            return new BusunessResult(Success, Message, SynsCount, orders);
        }
    }
}
