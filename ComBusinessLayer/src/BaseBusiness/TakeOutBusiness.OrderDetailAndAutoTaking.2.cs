/*
 * Talks to the delivery-service web API for the point of sale and turns each outcome into a
 * BusinessResult. The two request methods build the same payload from the order's takeout, id,
 * orderid and shopid plus GetSID and GetPWD, post it as one "json" field to an endpoint under
 * Constants.TakeOutURI, and judge the reply with ClientSynBusiness.isSuccessOne.
 * AutomaticOrderTaking calls ConfirmOrder first and only on its success decides whether a local
 * bill is written, checking getLocalBillCount before SaveBill. Failures come back through the
 * result instead of being thrown.
 */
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
using System.Windows;

namespace ComBusinessLayer.BaseBusiness
{
    public partial class TakeOutBusiness : ITakeOutBusiness
    {
        /// <summary>
        /// 获取外卖单详情
        /// </summary>
        /// <param name="orderMaster"></param>
        /// <returns></returns>
        public BusinessResult GetTakeOutOrderDetail(t_takeout_order_master_ModelDto orderMaster)
        {
            // success stays false unless the service reply passes isSuccessOne, so an empty reply
            // or an early exception reports failure.
            bool success = false;
            string message = "";
            // Stays null when the reply has no data, so callers get a successful result with a
            // null list in that case.
            List<t_takeout_order_detail_Model> detailList = null;
            try
            {
                Dictionary<string, object> dateDic = new Dictionary<string, object>();
                dateDic.Add("takeout", orderMaster.takeout);
                dateDic.Add("sid", GetSID());
                dateDic.Add("pwd", GetPWD());
                dateDic.Add("id", orderMaster.id);
                dateDic.Add("orderid", orderMaster.orderid);
                dateDic.Add("shopid", orderMaster.shopid);
                // The whole parameter set travels as one JSON string rather than as separate
                // fields.
                string jsonStr = JsonConvert.SerializeObject(dateDic);
                Dictionary<string, string> heads = new Dictionary<string, string>
                {
                        { "json", jsonStr }
                };
                // Keys and Values of the same dictionary enumerate in matching order, so _heads[i]
                // pairs with _values[i]; here that is just "json" and its payload.
                var _heads = heads.Keys.ToArray();
                var _values = heads.Values.ToArray();
                //获取TakeOut地址
                string uri = Constants.TakeOutURI + "api/takeout/syn_order_detail";
                Log4NetService.NotesToFile("获取门店信息Api接口调用开始：");
                string result = HttpUtils.request(uri, _heads, _values, 100);
                Log4NetService.NotesToFile("获取门店信息Api接口调用接口返回：" + result);

                //返回null，表示请求无响应
                if (!string.IsNullOrWhiteSpace(result))
                {
                    // The cast assumes the reply is a JSON object; a top-level array or other
                    // token makes the cast throw, which lands in the catch below.
                    JObject jsonObj = (JObject)JsonConvert.DeserializeObject(result, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccessOne(jsonObj))
                    {
                        // success is set before the data is parsed, so if parsing at the next step
                        // throws, the result is still successful but carries the exception message
                        // and a null list.
                        success = true;
                        if (jsonObj["data"] != null && !string.IsNullOrWhiteSpace(jsonObj["data"].ToString()))
                        {
                            detailList = JsonConvert.DeserializeObject<List<t_takeout_order_detail_Model>>(jsonObj["data"].ToString(), ClientSynBusiness.JsonSeriSetting);
                        }
                    }
                    else
                    {
                        // If the failed reply has no "message" key this throws, and the catch
                        // replaces the message with the exception text.
                        message = jsonObj["message"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                // Only the short message reaches the caller; the full stack trace goes to the log.
                message = ex.Message;
                Log4NetService.NotesToFile("接收门店Api出错:" + ex.ToString());
            }
            return new BusinessResult(success, message, detailList);
        }

        /// <summary>
        /// 忽略外卖单
        /// </summary>
        /// <param name="orderMaster"></param>
        /// <returns></returns>
        public BusinessResult IgnoreTakeOutOrder(t_takeout_order_master_ModelDto orderMaster)
        {
            // Same request and reply handling as GetTakeOutOrderDetail, against the ignore
            // endpoint; success again depends only on isSuccessOne.
            bool success = false;
            string message = "";
            List<t_takeout_order_detail_Model> detailList = null;
            try
            {
                Dictionary<string, object> dateDic = new Dictionary<string, object>();
                dateDic.Add("takeout", orderMaster.takeout);
                dateDic.Add("sid", GetSID());
                dateDic.Add("pwd", GetPWD());
                dateDic.Add("id", orderMaster.id);
                dateDic.Add("orderid", orderMaster.orderid);
                dateDic.Add("shopid", orderMaster.shopid);
                string jsonStr = JsonConvert.SerializeObject(dateDic);
                Dictionary<string, string> heads = new Dictionary<string, string>
                {
                        { "json", jsonStr }
                };
                var _heads = heads.Keys.ToArray();
                var _values = heads.Values.ToArray();
                //获取TakeOut地址
                string uri = Constants.TakeOutURI + "api/takeout/ignore_order_request";
                Log4NetService.NotesToFile("获取门店信息Api接口调用开始：");
                string result = HttpUtils.request(uri, _heads, _values, 100);
                Log4NetService.NotesToFile("获取门店信息Api接口调用接口返回：" + result);

                //返回null，表示请求无响应
                if (!string.IsNullOrWhiteSpace(result))
                {
                    JObject jsonObj = (JObject)JsonConvert.DeserializeObject(result, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccessOne(jsonObj))
                    {
                        success = true;
                    }
                    else
                    {
                        // A failed reply without "message" throws here and is reported through the
                        // catch with the exception text.
                        message = jsonObj["message"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                message = ex.Message;
                Log4NetService.NotesToFile("接收门店Api出错:" + ex.ToString());
            }
            // The list is never filled in this method, so the result always carries null data.
            return new BusinessResult(success, message, detailList);
        }

        #region 私有变量
        public string ElmTokenFlag = "";
        public string MeituanTokenFlag = "";
        public string JDDJTokenFlag = "";
        /// <summary>
        /// Built once per instance from Constants.SERVER_URL when the object is created.
        /// </summary>
        public string CallBackURL = Constants.SERVER_URL + "api/takeout/";

        /// <summary>
        /// Each TakeOutBusiness instance creates its own set of these business and service objects
        /// through the field initializers.
        /// </summary>
        private IParamBusiness paramBusiness = new ParamBusiness();
        private IProductBusiness productBusiness = new ProductBusiness();
        private IPayBusiness payBusiness = new PayBusiness();
        private ISaleMasterBusiness saleMasterBusiness = new SaleMasterBusiness();
        private IProductWarnBusiness productWarnBusiness = new ProductWarnBusiness();
        private IApiProductWarnBusiness apiProductWarnBusiness = new ApiProductWarnBusiness();
        private IPrintService printService = new PrintService();
        private IPrnModelBusiness prnModelBusiness = new PrnModelBusiness();
        private List<t_takeout_order_master_ModelDto> eleMasterModelList = new List<t_takeout_order_master_ModelDto>();
        private List<t_takeout_order_master_ModelDto> MeituanMasterModelList = new List<t_takeout_order_master_ModelDto>();

        #endregion

        #region 开单
        /// <summary>
        /// 确认外卖订单并开单
        /// </summary>
        /// <param name="selectOrder"></param>
        /// <returns></returns>
        public BusinessResult AutomaticOrderTaking(t_takeout_order_master_ModelDto selectOrder)
        {
            // Nothing local is written unless the service confirms the order first; on failure the
            // confirmation's message is passed through.
            BusunessResult result = ConfirmOrder(selectOrder);
            if (result.Success)
            {
                // A paytype of 1 ends the method with success right after confirmation, so no
                // local bill is created for such orders.
                if (selectOrder.paytype==1)
                {
                    return new BusinessResult(true, "");
                }
                // Maps the platform to a bill type: takeout 1 gives 6, takeout 2 gives 5, and any
                // other value keeps 0 for the lookup below.
                int billtype = 0;
                if (selectOrder.takeout == 1)
                {
                    billtype = 6;
                }
                else if (selectOrder.takeout == 2)
                {
                    billtype = 5;
                }

                // Looking up by orderview and bill type before saving means a repeated call for
                // the same order returns success without writing a second bill.
                if (this.getLocalBillCount(selectOrder.orderview, billtype) > 0)
                {
                    Log4NetService.NotesToFile("外卖订单开单-----------该订单已经开单，" + selectOrder.orderview + "订单处理状态：" + selectOrder.orderstatusText);
                    return new BusinessResult(true, "");
                }
                else
                {
                    // Uses the detail list already on the passed order; it is not fetched here, so
                    // a caller must fill it before calling or the method fails.
                    if (selectOrder.detail != null && selectOrder.detail.Count > 0)
                    {
                        // The second argument is passed as null; a false return is logged and
                        // reported with the order's orderview.
                        if (SaveBill(selectOrder, null))
                        {
                            return new BusinessResult(true, "");
                        }
                        else
                        {
                            Log4NetService.NotesToFile("外卖订单开单失败：" + selectOrder.orderview);
                            return new BusinessResult(false, "外卖订单开单失败：" + selectOrder.orderview);
                        }
                    }
                    else
                    {
                        Log4NetService.NotesToFile("外卖订单明细获取失败," + selectOrder.orderview);
                        return new BusinessResult(false, "外卖订单明细获取失败," + selectOrder.orderview);
                    }
                }
            }
            else
            {
                Log4NetService.NotesToFile("外卖订单接收失败：" + result.Message);
                return new BusinessResult(false, result.Message);
            }
        }
        #endregion
    }
}
