/*
 * Sends two merchant actions to the takeout web service, refusing a refund request and replying to
 * a customer reminder, and handles pushed notifications for cancellations, refund results and
 * reminders. The outgoing calls serialize order fields together with GetSID and GetPWD into a
 * single "data" form field. On a success response they swap in the server's copy of the order,
 * keeping the caller's IsSelected flag. The push handlers read obj["data"], deserialize it into
 * t_takeout_order_master_ModelDto and update the entry in X9bioypMEVa with the same orderid. The
 * refund path maps takeout to a bill type, skips orders that already have a return bill or have no
 * local bill, and then builds and saves a return bill through bqxio0hAIV3.SaveOrder.
 */
using Models.ClientModels;
using Models.DBModels;
using Models.DtoModels;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using YuTooAiFoodPb;
using ComBusinessLayer.WebApiBusiness;
using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer.IWebApiBusiness;
using UtilityTools.Utility;
using System.Windows;
using UtilityTools.PlayAndView;
using System.Threading;
using SeviceLayer.DbService;
using SeviceLayer;

namespace ComBusinessLayer.BaseBusiness
{
    public partial class TakeOutBusiness : ITakeOutBusiness
    {
        /// <summary>
        /// Returns a failed result with an empty message when the response is blank. A response
        /// whose "data" is present replaces orderMaster only inside this method, so callers see the
        /// refreshed order only through the returned BusunessResult.
        /// </summary>
        public BusunessResult RefundDisAgreeOrder(t_takeout_order_master_ModelDto orderMaster, string reason)
        {
            bool isOk = false;
            string resultMsg = "";
            try
            {
                // unionid is always sent as an empty string, and the caller's reason is passed
                // through unchanged.
                string data = JsonConvert.SerializeObject(new Dictionary<string, object>()
                {
                    {"takeout", orderMaster.takeout},
                    {"sid",GetSID() },
                    {"pwd",GetPWD() },
                    {"id",orderMaster.id },
                    {"orderid",orderMaster.orderid },
                    {"shopid",orderMaster.shopid },
                    {"unionid","" },
                    {"reason",reason }
                });
                Dictionary<string, string> ParamsDic = new Dictionary<string, string>();
                ParamsDic["data"] = data;
                // The one-entry dictionary gives parallel arrays, so index 0 pairs the key "data"
                // with the serialized payload.
                var keys = ParamsDic.Keys.ToArray();
                var values = ParamsDic.Values.ToArray();
                var path = Constants.TakeOutURI + "/RefundDisAgreeOrder2";
                Log4NetService.NotesToFile("RefundDisAgreeOrder data=");
                string result = HttpUtils.request(path, keys, values, 100);
                Log4NetService.NotesToFile("RefundDisAgreeOrder result=" + result);
                // A blank or whitespace response falls through to the final return with isOk false
                // and resultMsg still "".
                if (!string.IsNullOrWhiteSpace(result))
                {
                    // A response that is JSON but not an object fails this cast, and the catch
                    // below turns it into a failed result that carries the exception message.
                    JObject obj = (JObject)JsonConvert.DeserializeObject(result, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccessOne(obj))
                    {
                        isOk = true;
                        // A success response with a missing or blank "data" still returns isOk
                        // true, together with the caller's unchanged orderMaster.
                        if (obj["data"] != null && !string.IsNullOrWhiteSpace(obj["data"].ToString()))
                        {
                            // The deserialized object replaces orderMaster, so IsSelected would
                            // otherwise take whatever the JSON holds, or its default if absent. It
                            // is saved here and copied back after deserialization.
                            bool isSelected = orderMaster.IsSelected;
                            orderMaster = JsonConvert.DeserializeObject<t_takeout_order_master_ModelDto>(obj["data"].ToString(), ClientSynBusiness.JsonSeriSetting);
                            orderMaster.IsSelected = isSelected;
                            Log4NetService.NotesToFile("SYNC ORDER 更新状态为" + orderMaster.sort.ToString() + "-" + orderMaster.orderview + "-" + orderMaster.orderstatus.ToString() + orderMaster.orderstatusText);
                        }
                        return new BusunessResult(isOk, resultMsg, orderMaster);
                    }
                    else
                    {
                        // If the failure response has no "msg", this throws, and the catch sets
                        // resultMsg to the exception message instead.
                        resultMsg = obj["msg"].ToString();
                    }
                }
            }
            catch (Exception e)
            {
                // An exception thrown after isOk was set to true, for example while deserializing
                // "data", returns isOk true together with this error message and the original
                // orderMaster.
                resultMsg = e.Message;
                Log4NetService.NotesToFile("异常 RefundDisAgreeOrder())=" + e.ToString());
            }
            return new BusunessResult(isOk, resultMsg, orderMaster);
        }


        /// <summary>
        /// Follows the same request and response flow as RefundDisAgreeOrder, but calls
        /// ReplyReminderOrder and also sends remindid. UpdateReminderOrder stores that value on the
        /// local order when a reminder push arrives.
        /// </summary>
        public BusunessResult ReplyReminderOrder(t_takeout_order_master_ModelDto orderMaster, string reason)
        {
            bool isOk = false;
            string resultMsg = "";
            try
            {
                string data = JsonConvert.SerializeObject(new Dictionary<string, object>()
                {
                    {"takeout", orderMaster.takeout},
                    {"sid",GetSID() },
                    {"pwd",GetPWD() },
                    {"id",orderMaster.id },
                    {"orderid",orderMaster.orderid },
                    {"shopid",orderMaster.shopid },
                    {"unionid","" },
                    {"reason",reason },
                    {"remindid",orderMaster.remindid }
                });
                Dictionary<string, string> ParamsDic = new Dictionary<string, string>();
                ParamsDic["data"] = data;
                var keys = ParamsDic.Keys.ToArray();
                var values = ParamsDic.Values.ToArray();
                var path = Constants.TakeOutURI + "/ReplyReminderOrder";
                Log4NetService.NotesToFile("ReplyReminderOrder 商家回复顾客催单订单信息 data=");
                string result = HttpUtils.request(path, keys, values, 100);
                Log4NetService.NotesToFile("ReplyReminderOrder 商家回复顾客催单订单信息 result=" + result);
                if (!string.IsNullOrWhiteSpace(result))
                {
                    JObject obj = (JObject)JsonConvert.DeserializeObject(result, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccessOne(obj))
                    {
                        isOk = true;
                        if (obj["data"] != null && !string.IsNullOrWhiteSpace(obj["data"].ToString()))
                        {
                            bool isSelected = orderMaster.IsSelected;
                            orderMaster = JsonConvert.DeserializeObject<t_takeout_order_master_ModelDto>(obj["data"].ToString(), ClientSynBusiness.JsonSeriSetting);
                            orderMaster.IsSelected = isSelected;
                            Log4NetService.NotesToFile("ReplyReminderOrder SYNC ORDER 更新状态为" + orderMaster.sort.ToString() + "-" + orderMaster.orderview + "-" + orderMaster.orderstatus.ToString() + orderMaster.orderstatusText);
                        }
                        return new BusunessResult(isOk, resultMsg, orderMaster);
                    }
                    else
                    {
                        resultMsg = obj["msg"].ToString();
                    }
                }
            }
            catch (Exception e)
            {
                resultMsg = e.Message;
                Log4NetService.NotesToFile("异常 ReplyReminderOrder()=" + e.ToString());
            }
            return new BusunessResult(isOk, resultMsg, orderMaster);
        }
        /// <summary>
        /// 餐厅处理顾客取消订单
        /// </summary>
        /// <param name="obj"></param>
        public void UpdateCancel(JObject obj)
        {
            if (obj != null)
            {
                Log4NetService.NotesToFile("订单取消 接收推送obj=" + obj.ToString());
            }
            // Only a non-blank "data" value is processed. Missing or whitespace data ends the
            // handler without touching any order.
            string data = "";
            if (obj["data"] != null && !string.IsNullOrWhiteSpace(obj["data"].ToString()))
            {
                data = obj["data"].ToString();
            }
            if (string.IsNullOrWhiteSpace(data))
            {
                return;
            }
            var cancelOrder = JsonConvert.DeserializeObject<t_takeout_order_master_ModelDto>(data, ClientSynBusiness.JsonSeriSetting);
            // A pushed order without an orderid cannot be matched locally and is ignored.
            if (cancelOrder != null && !string.IsNullOrWhiteSpace(cancelOrder.orderid))
            {
                // Orders are matched by orderid, and only the first match in X9bioypMEVa is
                // updated.
                var localOrder = X9bioypMEVa.FirstOrDefault(_ => _.orderid == cancelOrder.orderid);
                if(localOrder != null)
                {
                    // Only the status and the two time fields are copied from the push. Every
                    // other field of the local order keeps its current value.
                    localOrder.orderstatus = cancelOrder.orderstatus;
                    localOrder.orderapprefundtime = cancelOrder.orderapprefundtime;
                    localOrder.ordercanceltime = cancelOrder.ordercanceltime;
                    // Orders with takeout 5 skip the return bill. For every other value, a
                    // negative result from AddSaveReturnBill is logged and ends the handler.
                    if (cancelOrder.takeout != 5)
                    {
                        int ii = AddSaveReturnBill(cancelOrder);
                        if (ii < 0)
                        {
                            Log4NetService.NotesToFile("订单取消 " + cancelOrder.sort.ToString() + "-" + cancelOrder.orderview + " 添加退单信息: shbill失败!");
                            return;
                        }
                    }
                }
                else
                {
                    // When the order is not in X9bioypMEVa, nothing is updated and no return bill
                    // is added. Only a log entry is written.
                    Log4NetService.NotesToFile("订单取消 " +  cancelOrder.orderview+ " 要取消的订单在本地订单列表里不存在!");
                    try
                    {
                        Thread tts = new Thread(new ThreadStart(() =>
                        {
                        }));
                        tts.SetApartmentState(ApartmentState.STA);
                        tts.IsBackground = true;
                    }
                    catch (Exception e)
                    {
                        Log4NetService.NotesToFile("订单取消 " + e.Message);
                    }
                }
            }
        }

        /// <summary>
        /// 用户主动退款申请处理结果通知
        /// </summary>
        /// <param name="obj"></param>
        public void ReturnBill(JObject obj)
        {
            if (obj != null)
            {
                Log4NetService.NotesToFile("接收推送退款订单信息 obj=" + obj.ToString());
            }
            // Extracts "data" the same way UpdateCancel does, and blank data ends the handler.
            string data = "";
            if (obj["data"] != null && !string.IsNullOrWhiteSpace(obj["data"].ToString()))
            {
                data = obj["data"].ToString();
            }
            if (string.IsNullOrWhiteSpace(data))
            {
                return;
            }
            var returnOrder = JsonConvert.DeserializeObject<t_takeout_order_master_ModelDto>(data, ClientSynBusiness.JsonSeriSetting);
            // Deserialization returns null when "data" holds a JSON null, and the raw data is
            // logged for tracing.
            if (returnOrder == null)
            {
                Log4NetService.NotesToFile("通过平台id:" + data + " 查取数据失败!");
                return;
            }
            // The matched local order is set to status 12 before any bill check, so its status
            // changes even when the return bill is skipped below.
            var localOrder = X9bioypMEVa.FirstOrDefault(_ => _.orderid == returnOrder.orderid);
            if(localOrder != null)
            {
                localOrder.orderstatus = 12;
            }
            // takeout 1 maps to billtype 6 and takeout 2 to billtype 5; any other value keeps 0.
            // For example, takeout 2 queries both counts below with billtype 5.
            int billtype = 0;
            if (returnOrder.takeout == 1)
            {
                billtype = 6;
            }
            else if (returnOrder.takeout == 2)
            {
                billtype = 5;
            }
            // An existing return bill for this orderview and billtype means the refund was already
            // recorded, so a repeated push does not save a second one.
            if(getReturnBillCount(returnOrder.orderview, billtype) > 0)
            {
                Log4NetService.NotesToFile("订单退款 " +  returnOrder.sort.ToString()+ "-" + returnOrder.orderview + " 已存在退款订单,无需再打印");
                return;
            }
            else
            {
                // A return bill is saved only when getLocalBillCount reports at least one bill for
                // the same orderview and billtype.
                if (getLocalBillCount(returnOrder.orderview, billtype) <= 0)
                {
                    Log4NetService.NotesToFile("订单退款 " + returnOrder.sort.ToString() + "-" + returnOrder.orderview + " 本地不存在订单,无法打印");
                    return;
                }
                else
                {
                    if (SaveReturnBill(returnOrder))
                    {
                        Log4NetService.NotesToFile("退款小票保存成功 " + returnOrder.sort.ToString() + "-" + returnOrder.orderview);
                        PayBusiness busPay = new PayBusiness();
                    }
                    else
                    {
                        Log4NetService.NotesToFile("退款小票保存失败 " + returnOrder.sort.ToString() + "-" + returnOrder.orderview);
                    }
                }
            }
        }

        /// <summary>
        /// Runs the same bill-type mapping, duplicate check and save as the JObject overload, but
        /// takes an already-deserialized order and leaves the local order's status unchanged.
        /// </summary>
        public void ReturnBill(t_takeout_order_master_ModelDto order)
        {
            var returnOrder = order;
            if (returnOrder == null)
            {
                return;
            }
            var localOrder = X9bioypMEVa.FirstOrDefault(_ => _.orderid == returnOrder.orderid);
            int billtype = 0;
            if (returnOrder.takeout == 1)
            {
                billtype = 6;
            }
            else if (returnOrder.takeout == 2)
            {
                billtype = 5;
            }
            if (getReturnBillCount(returnOrder.orderview, billtype) > 0)
            {
                Log4NetService.NotesToFile("订单退款 " + returnOrder.sort.ToString() + "-" + returnOrder.orderview + " 已存在退款订单,无需再打印");
                return;
            }
            else
            {
                if (getLocalBillCount(returnOrder.orderview, billtype) <= 0)
                {
                    Log4NetService.NotesToFile("订单退款 " + returnOrder.sort.ToString() + "-" + returnOrder.orderview + " 本地不存在订单,无法打印");
                    return;
                }
                else
                {
                    if (SaveReturnBill(returnOrder))
                    {
                        Log4NetService.NotesToFile("退款小票保存成功 " + returnOrder.sort.ToString() + "-" + returnOrder.orderview);
                        PayBusiness busPay = new PayBusiness();
                    }
                    else
                    {
                        Log4NetService.NotesToFile("退款小票保存失败 " + returnOrder.sort.ToString() + "-" + returnOrder.orderview);
                    }
                }
            }
        }

        public int getReturnBillCount(string billno, int billtype)
        {
            // Doubles every single quote before the value is placed into the SQL text, so A'1
            // becomes A''1. A null billno stays null, and string.Format renders it as empty.
            string safeBillno = billno == null ? null : billno.Replace("'", "''");
            string sqlStr = string.Format(StringResource.getBillCount, CommBusiness.GetSID(), safeBillno, billtype);
            // A null scalar result counts as zero bills.
            object obj = DbHelper.ExecuteScalar(sqlStr);
            if (obj != null)
            {
                return Convert.ToInt32(obj);
            }
            return 0;
        }

        /// <summary>
        /// The calls must run in this order. The details and payment list need the sale, which
        /// supplies payment and saleid, and the cook list needs the details.
        /// </summary>
        public bool SaveReturnBill(t_takeout_order_master_ModelDto orderMaster)
        {
            Log4NetService.NotesToFile("保存 orderMaster " + orderMaster.sort.ToString() + "-" + orderMaster.orderview + " 信息 " + JsonConvert.SerializeObject(orderMaster));
            var sale = getSale(orderMaster);
            var details = getSaleDetailList(orderMaster, sale);
            var payways = getSalePayList(orderMaster, sale.payment, sale.saleid);
            t_takeout_flow takeOutFlow = getTakeOutFlow(orderMaster, sale);
            // The flow amount is negated so the return is recorded with the opposite sign, for
            // example 35.5 becomes -35.5.
            takeOutFlow.rramt = -takeOutFlow.rramt;
            var cooks = getTakeCookList(orderMaster, details);
            return bqxio0hAIV3.SaveOrder(sale, details, payways, takeOutFlow, cooks, 0);
        }
        /// <summary>
        /// 订单催单
        /// </summary>
        /// <param name="obj"></param>
        public void UpdateReminderOrder(JObject obj)
        {
            if (obj != null)
            {
                Log4NetService.NotesToFile("订单催单 接收推送 obj=" + obj.ToString());
            }
            string data = "";
            // Extracts "data" the same way as the other push handlers, and blank data ends the
            // handler.
            if (obj["data"] != null && !string.IsNullOrWhiteSpace(obj["data"].ToString()))
            {
                data = obj["data"].ToString();
            }
            if (string.IsNullOrWhiteSpace(data))
            {
                return;
            }
            var orderRemind = JsonConvert.DeserializeObject<t_takeout_order_master_ModelDto>(data, ClientSynBusiness.JsonSeriSetting);
            // takeout 1 and 2 each play their own reminder sound, and other values play none. The
            // sound plays before the local lookup, so it plays even when the order is not in
            // X9bioypMEVa.
            if (orderRemind != null && orderRemind.takeout == 1)
            {
                PlayVoice.PlayWavFile(PlayVoice.CalleNoBillStatus.ELMReminderOrder);
            }
            else if (orderRemind != null && orderRemind.takeout == 2)
            {
                PlayVoice.PlayWavFile(PlayVoice.CalleNoBillStatus.MTReminderOrder);
            }
            if (orderRemind != null && !string.IsNullOrWhiteSpace(orderRemind.orderid))
            {
                var localOrder = X9bioypMEVa.FirstOrDefault(_ => _.orderid == orderRemind.orderid);
                if(localOrder != null)
                {
                    // remindid is stored on the local order so that ReplyReminderOrder can send it
                    // back when the merchant replies.
                    localOrder.orderstatus = orderRemind.orderstatus;
                    localOrder.orderhurrytime = orderRemind.orderhurrytime;
                    localOrder.remindid = orderRemind.remindid;
                }
                else
                {
                    // An unmatched reminder updates nothing and is only logged.
                    Log4NetService.NotesToFile("订单催单 " + orderRemind.sort.ToString() + "-" + orderRemind.orderview + " 要取消的订单在本地订单列表里不存在!");
                    try
                    {
                        Thread tts = new Thread(new ThreadStart(() =>
                        {
                        }));
                        tts.SetApartmentState(ApartmentState.STA);
                        tts.IsBackground = true;
                    }
                    catch (Exception e)
                    {
                        Log4NetService.NotesToFile("订单催单 " + e.Message);
                    }
                }
            }
        }

        public void PrintOrder(t_takeout_order_master_ModelDto orderMaster)
        {
        }
    }
}
