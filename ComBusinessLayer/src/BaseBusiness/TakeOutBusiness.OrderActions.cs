/*
 * Turns orders from the online ordering service into local bills and keeps them in step with the
 * service over HTTP. AutoGenOrder handles one incoming order: it rejects duplicates and empty
 * baskets, saves the bill unless paytype is 1, then calls ConfirmOrder and copies the returned
 * status onto the order before it may print it. GetOrderInfo, Syn, ConfirmOrder, RefundAgreeOrder
 * and CancelOrder all build the same kind of request. Each sends a JSON object carrying the values
 * from GetSID and GetPWD, posted as the single form field jsonData, and reads the reply through
 * ClientSynBusiness.isSuccessOne. Only Syn writes shared state, by replacing the list held in
 * takeOutOrderList, the one GetOrderList hands out and GetStatusNums counts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using Models.ClientModels;
using Models.DtoModels;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ComBusinessLayer.IWebApiBusiness;
using ComBusinessLayer.WebApiBusiness;
using SeviceLayer;
using Models;

namespace ComBusinessLayer.BaseBusiness
{
    public partial class TakeOutBusiness : ITakeOutBusiness
    {
        /**成功返回 1，失败返回 -1 **/
        public int AutoGenOrder(t_takeout_order_master_ModelDto orderMaster)
        {
            // Maps the service's order kind to the local bill type that getLocalBillCount is
            // given: takeout 1 gives 6 and takeout 2 gives 5. Any other value leaves 0, so the
            // duplicate check then runs against bill type 0.
            int takeout = 0;
            /*1代表外卖单*/
            if (orderMaster.takeout == 1)
            {
                takeout = 6;
            }/*2代表自取单*/
            else if (orderMaster.takeout == 2)
            {
                takeout = 5;
            }

            int localCount = getLocalBillCount(orderMaster.orderview, takeout);
            // A bill already stored for the same orderview and type means this order was handled
            // before. The method returns -2, beside the 1 and -1 named above, and skips saving,
            // confirming and printing.
            if (localCount > 0)
            {
                Log4NetService.NotesToFile("---" + orderMaster.sort.ToString() + "---" + orderMaster.orderview + "----已经存过");
                return -2;
            }

            // This check comes after the duplicate test, so a repeated order with an empty basket
            // returns -2, not -1.
            if (orderMaster.detail == null || orderMaster.detail.Count <= 0)
            {
                Log4NetService.NotesToFile("---" + orderMaster.sort.ToString() + "---" + orderMaster.orderview + "----菜篮子为空");
                return -1;
            }


            bool payStatus = false;

            // With paytype 1 the order counts as settled and SaveBill is not called. For any other
            // paytype SaveBill must succeed, and a failed save returns -1 before the service is
            // told anything.
            if (orderMaster.paytype == 1)
            {
                payStatus = true;
            }
            else if (SaveBill(orderMaster, null))
            {
                payStatus = true;
            }
            else
            {
                Log4NetService.NotesToFile("---" + orderMaster.sort.ToString() + "---" + orderMaster.orderview + "----存单失败");
                return -1;
            }

            if (payStatus)
            {
                // This flag is set before confirming and stays set even when ConfirmOrder fails.
                CommBusiness.UploadTakeOutOrder = true;
                /*确认订单返回最新订单状态**/
                BusunessResult dtoResult = ConfirmOrder(orderMaster);
                // ConfirmOrder never changes the caller's object. On success its Data holds the
                // server's copy, or orderMaster itself when the reply had no data, so only
                // orderstatus and orderconfirmtime are copied back here. A failed confirm leaves
                // the status as it was, but the order is still printed and 1 is returned.
                if (dtoResult.Success)
                {
                    /*************确认的时候顺便更新下订单状态******start****/
                    t_takeout_order_master_ModelDto newOrderMaster = (t_takeout_order_master_ModelDto)dtoResult.Data;
                    orderMaster.orderstatus = newOrderMaster.orderstatus;
                    orderMaster.orderconfirmtime = newOrderMaster.orderconfirmtime;
                    /*************确认的时候顺便更新下订单状态******end*****/
                }

                /*自动打印*/
                if (GetOrderAutoPrintFlag())
                {
                    // PrintOrder gets the DeepClone result rather than the caller's instance, so
                    // what printing does to its argument does not reach orderMaster.
                    PrintOrder(orderMaster.DeepClone());
                }
            }
            return 1;
        }

        /// <summary>
        /// Asks the service for the order's current state and returns -1 only when the local status
        /// is 0 while the server's status is neither 0 nor 1. For example, local 0 with server 3
        /// gives -1, and local 0 with server 1 gives 1. If the lookup fails or returns no data, the
        /// result is 1.
        /// </summary>
        private int IsRefund(t_takeout_order_master_ModelDto orderMaster)
        {
            /*******录入前要确认订单没有取消，且是处于退款状态***********/
            BusunessResult dtoResult = GetOrderInfo(orderMaster);
            if (dtoResult.Success && dtoResult.Data != null)
            {
                t_takeout_order_master_ModelDto orderMasterFromServer = (t_takeout_order_master_ModelDto)dtoResult.Data;
                if (orderMasterFromServer != null && orderMaster.orderstatus == 0 && orderMasterFromServer.orderstatus != 0 && orderMasterFromServer.orderstatus != 1)
                {
                    Log4NetService.NotesToFile("---" + orderMaster.sort.ToString() + "---" + orderMaster.orderview + "----" + orderMaster.orderstatusText + "--" + orderMasterFromServer.orderstatusText + "--" + orderMasterFromServer.orderstatus.ToString() + "已经被取消,不能录入");
                    return -1;
                }
            }
            return 1;
        }

        /**连接正确返回外卖单，有异常返回本地单*/
        public BusunessResult GetOrderInfo(t_takeout_order_master_ModelDto orderMaster)
        {
            bool result = false;
            string msg = "";
            // This stays null unless the service reports success with a non-empty data field, so
            // callers must check Data as well as Success. On a failed request or an exception,
            // Data is null, not the order passed in.
            t_takeout_order_master_ModelDto orderMasterFromServer = null;
            try
            {
                string response = "";
                // The order is named by takeout, id, orderid and shopid together with the
                // credentials. ConfirmOrder and RefundAgreeOrder send the same payload.
                string requestJSON = JsonConvert.SerializeObject(new Dictionary<string, object>()
                {
                    {"takeout",orderMaster.takeout },
                    {"sid",GetSID() },
                    {"userpwd",GetPWD() },
                    {"id",orderMaster.id },
                    {"orderid",orderMaster.orderid },
                    {"shopid",orderMaster.shopid }
                });
                Dictionary<string, string> body = new Dictionary<string, string>
                {
                    {"jsonData",requestJSON }
                };
                // Keys and values come from the same one-entry dictionary, so index 0 of each
                // array is the jsonData pair.
                string[] paraKeys = body.Keys.ToArray();
                string[] paraValues = body.Values.ToArray();
                string url = Constants.TakeOutURI + "yTakeOut/getOrderInfo";
                Log4NetService.NotesToFile("准备查询订单");
                response = HttpUtils.request(url, paraKeys, paraValues, 100);
                Log4NetService.NotesToFile("查询订单====" + response);

                // An empty or whitespace reply is treated as neither an error message nor a
                // success: result stays false and msg stays empty.
                if (!string.IsNullOrWhiteSpace(response))
                {
                    JObject syncObject = (JObject)JsonConvert.DeserializeObject(response, ClientSynBusiness.JsonSeriSetting);
                    // A success whose data field is missing or blank still sets result true,
                    // leaving Data null.
                    if (ClientSynBusiness.isSuccessOne(syncObject))
                    {
                        result = true;
                        if (syncObject["data"] != null && !string.IsNullOrWhiteSpace(syncObject["data"].ToString()))
                        {
                            orderMasterFromServer = JsonConvert.DeserializeObject<t_takeout_order_master_ModelDto>(syncObject["data"].ToString(), ClientSynBusiness.JsonSeriSetting);
                        }
                    }
                    else
                    {
                        // On a failure reply the message text comes from the Msg field. If that
                        // field is missing, ToString on the null token throws, the exception is
                        // caught below, and its message is returned instead.
                        msg = syncObject["msg"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure while serialising, sending or parsing lands here, so the method
                // never throws and reports the problem only through the false result and msg.
                msg = ex.Message;
                Log4NetService.NotesToFile(ex.ToString());
            }
            return new BusunessResult(result, msg, orderMasterFromServer);
        }

        /// <summary>
        /// 拉取外卖订单
        /// </summary>
        public void Syn()
        {
            // Without an SID nothing is requested, and the existing list is kept as it is.
            if (string.IsNullOrWhiteSpace(GetSID()))
            {
                return;
            }
            try
            {
                string response = "";
                // Only page 0 is requested; no further pages are fetched.
                string requestJSON = JsonConvert.SerializeObject(new Dictionary<string, object>()
                {
                    {"page",0 },
                    {"sid",GetSID() },
                    {"userpwd",GetPWD() }
                });
                Dictionary<string, string> body = new Dictionary<string, string>
                {
                    {"jsonData",requestJSON }
                };
                string[] paraKeys = body.Keys.ToArray();
                string[] paraValues = body.Values.ToArray();
                string url = Constants.TakeOutURI + "yTakeOut/PollGetTakeOutList";
                Log4NetService.NotesToFile("准备同步");
                response = HttpUtils.request(url, paraKeys, paraValues, 100);
                Log4NetService.NotesToFile("同步====" + response);

                if (!string.IsNullOrWhiteSpace(response))
                {
                    JObject syncObject = (JObject)JsonConvert.DeserializeObject(response, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccessOne(syncObject))
                    {
                        if (syncObject["data"] != null)
                        {
                            // The list is cleared only when the reply is a success that carries a
                            // data field. A failure reply or an exception leaves the previous
                            // orders in place, while a success with blank data leaves the list
                            // empty.
                            takeOutOrderList.Clear();
                            if (!string.IsNullOrWhiteSpace(syncObject["data"].ToString()))
                            {
                                // This assigns a new list object rather than filling the old one,
                                // so any code still holding the old reference keeps the cleared
                                // instance.
                                takeOutOrderList = JsonConvert.DeserializeObject<List<t_takeout_order_master_ModelDto>>(syncObject["data"].ToString(), ClientSynBusiness.JsonSeriSetting);
                            }
                        }
                    }
                    else
                    {
                        string msg = syncObject["msg"].ToString();
                    }

                }
            }
            catch (Exception ex)
            {
                string msg = ex.Message;
                Log4NetService.NotesToFile(ex.ToString());
            }
        }

        /**确认订单返回最新订单数据**/
        public BusunessResult ConfirmOrder(t_takeout_order_master_ModelDto orderMaster)
        {
            bool result = false;
            string msg = "";
            try
            {
                string response = "";
                string requestJSON = JsonConvert.SerializeObject(new Dictionary<string, object>()
                {
                    {"takeout",orderMaster.takeout },
                    {"sid",GetSID() },
                    {"userpwd",GetPWD() },
                    {"id",orderMaster.id },
                    {"orderid",orderMaster.orderid },
                    {"shopid",orderMaster.shopid }
                });
                Dictionary<string, string> body = new Dictionary<string, string>
                {
                    {"jsonData",requestJSON }
                };
                string[] paraKeys = body.Keys.ToArray();
                string[] paraValues = body.Values.ToArray();
                string url = Constants.TakeOutURI + "yTakeOut/confirmOrder";
                Log4NetService.NotesToFile("准备确认订单");
                response = HttpUtils.request(url, paraKeys, paraValues, 100);
                Log4NetService.NotesToFile("确认订单====" + response);

                if (!string.IsNullOrWhiteSpace(response))
                {
                    JObject syncObject = (JObject)JsonConvert.DeserializeObject(response, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccessOne(syncObject))
                    {
                        result = true;
                        if (syncObject["data"] != null)
                        {
                            if (!string.IsNullOrWhiteSpace(syncObject["data"].ToString()))
                            {
                                // Only IsSelected carries over from the caller's object; every
                                // other field is taken from the server's reply. Assigning to
                                // orderMaster rebinds the parameter only, so the caller's instance
                                // is untouched and the new object is reached only through the
                                // result's Data.
                                bool selectFlag = orderMaster.IsSelected;
                                orderMaster = JsonConvert.DeserializeObject<t_takeout_order_master_ModelDto>(syncObject["data"].ToString(), ClientSynBusiness.JsonSeriSetting);
                                orderMaster.IsSelected = selectFlag;
                                Log4NetService.NotesToFile("确认订单成功" + orderMaster.orderview + "订单状态码" + orderMaster.orderstatus.ToString() + orderMaster.orderstatusText + "\r\n");
                            }
                        }
                    }
                    else
                    {
                        msg = syncObject["msg"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                msg = ex.Message;
                Log4NetService.NotesToFile(ex.ToString());
            }
            // Data is orderMaster on every path, so even on failure it is non-null and holds the
            // order that was passed in.
            return new BusunessResult(result, msg, orderMaster);
        }

        /// <summary>
        /// 退款同意
        /// </summary>
        public BusunessResult RefundAgreeOrder(t_takeout_order_master_ModelDto orderMaster)
        {
            bool result = false;
            string msg = "";
            try
            {
                string response = "";
                string requestJSON = JsonConvert.SerializeObject(new Dictionary<string, object>()
                {
                    {"takeout",orderMaster.takeout },
                    {"sid",GetSID() },
                    {"userpwd",GetPWD() },
                    {"id",orderMaster.id },
                    {"orderid",orderMaster.orderid },
                    {"shopid",orderMaster.shopid }
                });
                Dictionary<string, string> body = new Dictionary<string, string>
                {
                    {"jsonData",requestJSON }
                };
                string[] paraKeys = body.Keys.ToArray();
                string[] paraValues = body.Values.ToArray();
                string url = Constants.TakeOutURI + "Synchro/refundAgreeOrder";
                Log4NetService.NotesToFile("准备退款同意");

                // The flow is the same as ConfirmOrder but against the RefundAgree endpoint.
                // Success means the service accepted the request, and Data is the refreshed order
                // or, without reply data, the one passed in.
                response = HttpUtils.request(url, paraKeys, paraValues, 100);
                Log4NetService.NotesToFile("退款同意====" + response);

                if (!string.IsNullOrWhiteSpace(response))
                {
                    JObject syncObject = (JObject)JsonConvert.DeserializeObject(response, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccessOne(syncObject))
                    {
                        result = true;
                        if (syncObject["data"] != null)
                        {
                            if (!string.IsNullOrWhiteSpace(syncObject["data"].ToString()))
                            {
                                bool selectFlag = orderMaster.IsSelected;
                                orderMaster = JsonConvert.DeserializeObject<t_takeout_order_master_ModelDto>(syncObject["data"].ToString(), ClientSynBusiness.JsonSeriSetting);
                                orderMaster.IsSelected = selectFlag;
                                Log4NetService.NotesToFile("退款同意成功" + orderMaster.orderview + "订单状态码" + orderMaster.orderstatus.ToString() + orderMaster.orderstatusText + "退款凭据");
                            }
                        }
                    }
                    else
                    {
                        msg = syncObject["msg"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                msg = ex.Message;
                Log4NetService.NotesToFile(ex.ToString());
            }
            return new BusunessResult(result, msg, orderMaster);
        }

        /// <summary>
        /// 取消订单
        /// </summary>
        public BusunessResult CancelOrder(t_takeout_order_master_ModelDto orderMaster, string memo)
        {
            bool result = false;
            string msg = "";
            try
            {
                string response = "";
                // memo is sent as reason_desc, and reason_type is always the string -1. The rest
                // of the payload matches ConfirmOrder.
                string requestJSON = JsonConvert.SerializeObject(new Dictionary<string, object>()
                {
                    {"takeout",orderMaster.takeout },
                    {"sid",GetSID() },
                    {"userpwd",GetPWD() },
                    {"id",orderMaster.id },
                    {"orderid",orderMaster.orderid },
                    {"shopid",orderMaster.shopid },
                    {"reason_desc",memo },
                    {"reason_type","-1" }
                });
                Dictionary<string, string> body = new Dictionary<string, string>
                {
                    {"jsonData",requestJSON }
                };
                string[] paraKeys = body.Keys.ToArray();
                string[] paraValues = body.Values.ToArray();
                string url = Constants.TakeOutURI + "yTakeOut/cancelOrder";
                Log4NetService.NotesToFile("准备取消订单");

                response = HttpUtils.request(url, paraKeys, paraValues, 100);
                Log4NetService.NotesToFile("取消订单====" + response);

                if (!string.IsNullOrWhiteSpace(response))
                {
                    JObject syncObject = (JObject)JsonConvert.DeserializeObject(response, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccessOne(syncObject))
                    {
                        result = true;
                        if (syncObject["data"] != null)
                        {
                            if (!string.IsNullOrWhiteSpace(syncObject["data"].ToString()))
                            {
                                // As in ConfirmOrder, the selection flag is kept while all other
                                // fields come from the server's copy.
                                bool selectFlag = orderMaster.IsSelected;
                                orderMaster = JsonConvert.DeserializeObject<t_takeout_order_master_ModelDto>(syncObject["data"].ToString(), ClientSynBusiness.JsonSeriSetting);
                                orderMaster.IsSelected = selectFlag;
                                Log4NetService.NotesToFile("取消订单成功" + orderMaster.orderview + "订单状态码" + orderMaster.orderstatus.ToString() + orderMaster.orderstatusText);
                            }
                        }
                    }
                    else
                    {
                        msg = syncObject["msg"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                msg = ex.Message;
                Log4NetService.NotesToFile(ex.ToString());
            }
            // On failure Data is still the order passed in, so callers must decide from Success
            // rather than from whether Data is set.
            return new BusunessResult(result, msg, orderMaster);
        }
    }
}
