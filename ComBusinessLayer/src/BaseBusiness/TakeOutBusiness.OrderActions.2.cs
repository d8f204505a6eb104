/*
 * Turns a takeout order into a local bill and keeps it in step with the online takeout service
 * over HTTP. AutoGenOrder is the entry point: it picks a bill type from the takeout kind, refuses
 * duplicates and orders with no lines, saves a bill for orders not marked paid, then confirms
 * online and may print. GetOrderInfo, ConfirmOrder, RefundAgreeOrder and CancelOrder build the
 * same request: the takeout kind, the GetSID/GetPWD credentials and three order identifiers,
 * serialized to JSON and posted as one form field to Constants.TakeOutURI plus a per-action path.
 * Syn uses the same transport but refills the shared takeOutOrderList list instead of returning a
 * result.
 */
using ComBusinessLayer.WebApiBusiness;
using Models;
using Models.ClientModels;
using Models.DtoModels;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;
using SeviceLayer;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;

namespace ComBusinessLayer.BaseBusiness
{
    public partial class TakeOutBusiness : IWebApiBusiness.ITakeOutBusiness
    {
        /// <summary>
        /// Returns -2 when a local bill already exists, -1 when the order has no detail lines or
        /// SaveBill fails, and 1 otherwise. It still returns 1 when the online confirmation fails,
        /// because the confirm result only updates fields.
        /// </summary>
        public int AutoGenOrder(t_takeout_order_master_ModelDto orderMaster)
        {
            // The bill type starts at 快餐专用 and stays there for any takeout value other than 外卖 or
            // 自提, so the duplicate check below also works for those orders.
            enum_takeout_order_billType billType = enum_takeout_order_billType.快餐专用;
            if (orderMaster.takeout == (int)enum_takeout_order_takeout.外卖)
            {
                billType = enum_takeout_order_billType.外卖专用;
            }
            else if (orderMaster.takeout == (int)enum_takeout_order_takeout.自提)
            {
                billType = enum_takeout_order_billType.自提专用;
            }
            // The duplicate check runs before the empty-detail check. An order that already has a
            // bill and also has no lines therefore returns -2, not -1.
            int orderCount = getLocalBillCount(orderMaster.orderview, billType);
            if (orderCount > 0)
            {
                Log4NetService.NotesToFile(Token.GetStr(641) + orderMaster.sort.ToString() + Token.GetStr(642) + orderMaster.orderview + Token.GetStr(643));
                return -2;
            }

            // Both a null list and an empty list count as no lines, so SaveBill is never reached
            // without at least one detail row.
            if (orderMaster.detail == null || orderMaster.detail.Count <= 0)
            {
                Log4NetService.NotesToFile(Token.GetStr(644) + orderMaster.sort.ToString() + Token.GetStr(645) + orderMaster.orderview + Token.GetStr(646));
                return -1;
            }

            bool isTable = false;
            // When paytype equals the 已支付 value, no bill is saved here and the code goes straight
            // to confirmation. Any other value must save a bill first, and a failed save stops the
            // flow before anything is confirmed or printed.
            if (orderMaster.paytype == (int)enum_takeout_order_paystatus.已支付)
            {
                //在线支付
                isTable = true;
            }
            else
            {
                if (!SaveBill(orderMaster, null, null))
                {
                    Log4NetService.NotesToFile(Token.GetStr(647) + orderMaster.sort.ToString() + Token.GetStr(648) + orderMaster.orderview + Token.GetStr(649));
                    return -1;
                }
                else
                {
                    isTable = true;
                }
            }

            // Every path that reaches this point has set isTable to true, so confirmation and the
            // print check always follow a successful save or a paid order.
            if (isTable)
            {
                // This flag is set before confirmation and stays set whether or not ConfirmOrder
                // succeeds.
                CommBusiness.UploadTakeOutOrder = true; // 上传外卖订单
                //确认订单
                BusunessResult result = ConfirmOrder(orderMaster);
                if (result.Success)
                {
                    // ConfirmOrder reassigns only its own parameter, so the caller's object is not
                    // replaced. The server's status and confirm time are copied back here. If the
                    // server sent no data, Data is this same orderMaster and the copy changes
                    // nothing.
                    t_takeout_order_master_ModelDto updateOrder = (t_takeout_order_master_ModelDto)result.Data;
                    orderMaster.orderstatus = updateOrder.orderstatus;
                    orderMaster.orderconfirmtime = updateOrder.orderconfirmtime;
                }

                //自动打印
                if (this.GetOrderAutoPrintFlag())
                {
                    // The print call receives a DeepClone of orderMaster, not orderMaster itself.
                    this.PrintOrder(SeviceLayer.ObjectCopierExtensions.DeepClone(orderMaster));
                }
            }
            return 1;

        }

        /// <summary>
        /// Returns -1 only when the local status is 0 and the online status is neither 0 nor 1. For
        /// example, local 0 with online 2 gives -1, and local 0 with online 1 gives 1. A local
        /// status other than 0, a failed lookup or a missing payload all give 1.
        /// </summary>
        private int UpdateLocalOrderStatus(t_takeout_order_master_ModelDto item)
        {
            //本地订单状态如果是在平台没完成确认等状态，就不需要覆盖本地状态
            BusunessResult result = GetOrderInfo(item);
            if (result.Success && result.Data != null)
            {
                t_takeout_order_master_ModelDto rsData = (t_takeout_order_master_ModelDto)result.Data;
                if (rsData != null)
                {
                    if (item.orderstatus == 0 && (rsData.orderstatus != 0 && rsData.orderstatus != 1))//未确认的订单，如果线上状态不是未接单，而是已接单，则不允许订单确认退回
                    {
                        Log4NetService.NotesToFile(Token.GetStr(651) + item.sort.ToString() + Token.GetStr(652) + item.orderview + Token.GetStr(653) + item.orderstatusText + Token.GetStr(654) + rsData.orderstatusText + Token.GetStr(655) + rsData.orderstatus.ToString() + Token.GetStr(656));
                        return -1;
                    }
                }
            }
            return 1;
        }

        /*==============================外卖api的接口=========================================*/

        //获取订单信息，返回订单主表，订单详细表，订单退货表，订单促销表，用于获取最新的订单数据
        public BusunessResult GetOrderInfo(t_takeout_order_master_ModelDto orderMaster)
        {
            // These defaults are what the caller gets for a blank response: failure, an empty
            // message and null data.
            bool rsIsSuccess = false;
            string rsMsg = "";

            t_takeout_order_master_ModelDto rsData = null;
            try
            {
                Dictionary<string, object> dataDic = new Dictionary<string, object>();
                dataDic[Token.GetStr(657)] = orderMaster.takeout;
                dataDic[Token.GetStr(658)] = GetSID();
                dataDic[Token.GetStr(659)] = GetPWD();
                // All three identifiers are sent together, along with the shop id.
                dataDic[Token.GetStr(291)] = orderMaster.id;
                dataDic[Token.GetStr(660)] = orderMaster.orderid;
                dataDic[Token.GetStr(661)] = orderMaster.shopid;
                //订单id可以是:t_takeout_order_master的id , t_takeout_order_master的orderid , t_takeout_order_detail的id , t_takeout_order_detail的id , t_takeout_order_master的sort
                string json_values = JsonConvert.SerializeObject(dataDic);
                Dictionary<string, string> collection = new Dictionary<string, string>();
                // The whole dictionary travels as one JSON string under a single form key, so keys
                // and values below are one-element arrays.
                collection.Add(Token.GetStr(123), json_values);

                string[] keys = collection.Keys.ToArray();
                string[] values = collection.Values.ToArray();
                string webUrl = Constants.TakeOutURI + Token.GetStr(662);
                Log4NetService.NotesToFile(Token.GetStr(663));
                // Every call in this class passes the same 100 as the last argument to
                // HttpUtils.request.
                var result = HttpUtils.request(webUrl, keys, values, 10 * 10);

                Log4NetService.NotesToFile(Token.GetStr(664) + result);
                if (!string.IsNullOrWhiteSpace(result))
                {
                    JObject robj = (JObject)JsonConvert.DeserializeObject(result, ClientSynBusiness.JsonSeriSetting);

                    // Success depends only on isSuccessOne. A successful reply with an empty
                    // payload still returns success with null Data, which callers such as
                    // UpdateLocalOrderStatus must handle.
                    if (ClientSynBusiness.isSuccessOne(robj))
                    {
                        rsIsSuccess = true;
                        if (robj[Token.GetStr(1)] != null && !string.IsNullOrWhiteSpace((robj[Token.GetStr(1)]).ToString()))
                        {
                            rsData = JsonConvert.DeserializeObject<t_takeout_order_master_ModelDto>((robj[Token.GetStr(1)]).ToString(), ClientSynBusiness.JsonSeriSetting);
                        }
                    }
                    else
                    {
                        // On a failed reply, the service's message is passed back unchanged. If
                        // reading it throws, the catch below uses the exception message instead.
                        rsMsg = (robj[Token.GetStr(2)]).ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                // No exception escapes this method; casting, parsing and HTTP errors all become a
                // failed result with the exception message.
                rsMsg = ex.Message;
                Log4NetService.NotesToFile(Token.GetStr(665) + ex.ToString());
            }
            return new BusunessResult(rsIsSuccess, rsMsg, rsData);
        }

        public void Syn()
        {
            // Without a SID no request is sent, and takeOutOrderList keeps its current contents.
            if (string.IsNullOrWhiteSpace(GetSID()))
            {
                return;
            }
            try
            {
                Dictionary<string, object> dataDic = new Dictionary<string, object>();
                dataDic[Token.GetStr(666)] = 0;//示范门店:6675
                dataDic[Token.GetStr(658)] = GetSID();
                dataDic[Token.GetStr(659)] = GetPWD();
                string json_values = JsonConvert.SerializeObject(dataDic);
                Dictionary<string, string> collection = new Dictionary<string, string>();
                collection.Add(Token.GetStr(123), json_values);

                string[] keys = collection.Keys.ToArray();
                string[] values = collection.Values.ToArray();
                string webUrl = Constants.TakeOutURI + Token.GetStr(667);
                Log4NetService.NotesToFile(Token.GetStr(668));
                var result = HttpUtils.request(webUrl, keys, values, 10 * 10);

                Log4NetService.NotesToFile(Token.GetStr(669) + result);
                if (!string.IsNullOrWhiteSpace(result))
                {
                    JObject robj = (JObject)JsonConvert.DeserializeObject(result, ClientSynBusiness.JsonSeriSetting);

                    if (ClientSynBusiness.isSuccessOne(robj))
                    {
                        // If the reply has no data key at all, the list is left untouched. If the
                        // key is there, the list is cleared first and stays empty when the payload
                        // is blank.
                        if (robj[Token.GetStr(1)] != null)
                        {
                            // Clear empties the existing list object before the field is pointed
                            // at a newly deserialized list. Any other reference still holding the
                            // old list sees it emptied rather than refreshed.
                            takeOutOrderList.Clear();
                            if (!string.IsNullOrWhiteSpace((robj[Token.GetStr(1)]).ToString()))
                            {
                                takeOutOrderList = JsonConvert.DeserializeObject<List<t_takeout_order_master_ModelDto>>((robj[Token.GetStr(1)]).ToString(), ClientSynBusiness.JsonSeriSetting);

                            }
                        }
                    }
                    else
                    {
                        // A failed reply only fills a local message here. Syn has no return value,
                        // so a caller cannot tell a failure apart from an empty order list.
                        string rsMsg = (robj[Token.GetStr(2)]).ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                string rsMsg = ex.Message;
                Log4NetService.NotesToFile(Token.GetStr(670) + ex.ToString());
            }
        }

        ///确认订单
        public BusunessResult ConfirmOrder(t_takeout_order_master_ModelDto orderMaster)
        {
            // There is no data variable here: the result always carries orderMaster, either the
            // one passed in or the server's replacement.
            bool rsIsSuccess = false;
            string rsMsg = "";
            try
            {
                Dictionary<string, object> dataDic = new Dictionary<string, object>();
                dataDic[Token.GetStr(657)] = orderMaster.takeout;
                dataDic[Token.GetStr(658)] = GetSID();
                dataDic[Token.GetStr(659)] = GetPWD();
                dataDic[Token.GetStr(291)] = orderMaster.id;
                dataDic[Token.GetStr(660)] = orderMaster.orderid;
                dataDic[Token.GetStr(661)] = orderMaster.shopid;
                //订单id可以是:t_takeout_order_master的id , t_takeout_order_master的orderid , t_takeout_order_detail的id , t_takeout_order_detail的id , t_takeout_order_master的sort
                string json_values = JsonConvert.SerializeObject(dataDic);
                Dictionary<string, string> collection = new Dictionary<string, string>();
                collection.Add(Token.GetStr(123), json_values);

                string[] keys = collection.Keys.ToArray();
                string[] values = collection.Values.ToArray();
                string webUrl = Constants.TakeOutURI + Token.GetStr(671);
                Log4NetService.NotesToFile(Token.GetStr(672) + orderMaster.orderview);
                var result = HttpUtils.request(webUrl, keys, values, 10 * 10);

                Log4NetService.NotesToFile(Token.GetStr(673) + result);
                if (!string.IsNullOrWhiteSpace(result))
                {
                    JObject robj = (JObject)JsonConvert.DeserializeObject(result, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccessOne(robj))
                    {
                        rsIsSuccess = true;
                        if (robj[Token.GetStr(1)] != null && !string.IsNullOrWhiteSpace((robj[Token.GetStr(1)]).ToString()))
                        {
                            // IsSelected is saved before the replacement and restored after it, so
                            // the server copy keeps the caller's selection state.
                            bool selected = orderMaster.IsSelected;
                            // This rebinds only the parameter. The caller's object keeps its old
                            // values unless the caller reads them back from result.Data, as
                            // AutoGenOrder does.
                            orderMaster = JsonConvert.DeserializeObject<t_takeout_order_master_ModelDto>((robj[Token.GetStr(1)]).ToString(), ClientSynBusiness.JsonSeriSetting);
                            orderMaster.IsSelected = selected;
                            Log4NetService.NotesToFile(Token.GetStr(674) + orderMaster.orderview + Token.GetStr(675) + orderMaster.orderstatus.ToString() + orderMaster.orderstatusText + Token.GetStr(676));
                        }
                    }
                    else
                    {
                        rsMsg = (robj[Token.GetStr(2)]).ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                rsMsg = ex.Message;
                Log4NetService.NotesToFile(Token.GetStr(677) + ex.ToString());
            }

            // Data is never null here when the input was not null, so the cast in AutoGenOrder is
            // always to a real object.
            return new BusunessResult(rsIsSuccess, rsMsg, orderMaster);
        }

        ///退款同意
        public BusunessResult RefundAgreeOrder(t_takeout_order_master_ModelDto orderMaster)
        {
            // Uses the same request fields and reply handling as ConfirmOrder, but posts to its
            // own action path. Success means isSuccessOne accepted the reply.
            bool rsIsSuccess = false;
            string rsMsg = "";
            try
            {
                Dictionary<string, object> dataDic = new Dictionary<string, object>();
                dataDic[Token.GetStr(657)] = orderMaster.takeout;
                dataDic[Token.GetStr(658)] = GetSID();
                dataDic[Token.GetStr(659)] = GetPWD();
                dataDic[Token.GetStr(291)] = orderMaster.id;
                dataDic[Token.GetStr(660)] = orderMaster.orderid;
                dataDic[Token.GetStr(661)] = orderMaster.shopid;

                //订单id可以是:t_takeout_order_master的id , t_takeout_order_master的orderid , t_takeout_order_detail的id , t_takeout_order_detail的id , t_takeout_order_master的sort
                string json_values = JsonConvert.SerializeObject(dataDic);
                Dictionary<string, string> collection = new Dictionary<string, string>();
                collection.Add(Token.GetStr(123), json_values);

                string[] keys = collection.Keys.ToArray();
                string[] values = collection.Values.ToArray();
                string webUrl = Constants.TakeOutURI + Token.GetStr(678);
                Log4NetService.NotesToFile(Token.GetStr(679));
                var result = HttpUtils.request(webUrl, keys, values, 10 * 10);

                Log4NetService.NotesToFile(Token.GetStr(680) + result);
                if (!string.IsNullOrWhiteSpace(result))
                {
                    JObject robj = (JObject)JsonConvert.DeserializeObject(result, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccessOne(robj))
                    {
                        rsIsSuccess = true;
                        if (robj[Token.GetStr(1)] != null && !string.IsNullOrWhiteSpace((robj[Token.GetStr(1)]).ToString()))
                        {
                            // Like ConfirmOrder, this keeps the caller's IsSelected flag on the
                            // order deserialized from the server.
                            bool selected = orderMaster.IsSelected;
                            orderMaster = JsonConvert.DeserializeObject<t_takeout_order_master_ModelDto>((robj[Token.GetStr(1)]).ToString(), ClientSynBusiness.JsonSeriSetting);
                            orderMaster.IsSelected = selected;
                            Log4NetService.NotesToFile(Token.GetStr(681) + orderMaster.orderview + Token.GetStr(682) + orderMaster.orderstatus.ToString() + orderMaster.orderstatusText + Token.GetStr(683));
                        }
                    }
                    else
                    {
                        rsMsg = (robj[Token.GetStr(2)]).ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                rsMsg = ex.Message;
                Log4NetService.NotesToFile(Token.GetStr(684) + ex.ToString());
            }

            // When the reply is successful but carries no order data, the unchanged input object
            // is returned as Data.
            return new BusunessResult(rsIsSuccess, rsMsg, orderMaster);
        }

        //取消订单
        public BusunessResult CancelOrder(t_takeout_order_master_ModelDto orderMaster, string memo)
        {
            // Unlike the other calls, this adds the caller's memo and Token.Str to the request.
            // Reply handling is the same as ConfirmOrder.
            bool rsIsSuccess = false;
            string rsMsg = "";
            try
            {
                Dictionary<string, object> dataDic = new Dictionary<string, object>();
                dataDic[Token.GetStr(657)] = orderMaster.takeout;
                dataDic[Token.GetStr(658)] = GetSID();
                dataDic[Token.GetStr(659)] = GetPWD();
                dataDic[Token.GetStr(291)] = orderMaster.id;
                dataDic[Token.GetStr(660)] = orderMaster.orderid;
                dataDic[Token.GetStr(661)] = orderMaster.shopid;
                // The memo is sent as given; a null memo is serialized as a JSON null.
                dataDic[Token.GetStr(685)] = memo;
                dataDic[Token.GetStr(686)] = Token.Str;
                //订单id可以是:t_takeout_order_master的id , t_takeout_order_master的orderid , t_takeout_order_detail的id , t_takeout_order_detail的id , t_takeout_order_master的sort
                string json_values = JsonConvert.SerializeObject(dataDic);
                Dictionary<string, string> collection = new Dictionary<string, string>();
                collection.Add(Token.GetStr(123), json_values);

                string[] keys = collection.Keys.ToArray();
                string[] values = collection.Values.ToArray();
                string webUrl = Constants.TakeOutURI + Token.GetStr(687);
                Log4NetService.NotesToFile(Token.GetStr(688));
                var result = HttpUtils.request(webUrl, keys, values, 10 * 10);

                Log4NetService.NotesToFile(Token.GetStr(689) + result);
                if (!string.IsNullOrWhiteSpace(result))
                {
                    JObject robj = (JObject)JsonConvert.DeserializeObject(result, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccessOne(robj))
                    {
                        rsIsSuccess = true;
                        if (robj[Token.GetStr(1)] != null && !string.IsNullOrWhiteSpace((robj[Token.GetStr(1)]).ToString()))
                        {
                            // The updated order, with the caller's IsSelected restored, is
                            // returned through result.Data, not through the argument.
                            bool selected = orderMaster.IsSelected;
                            orderMaster = JsonConvert.DeserializeObject<t_takeout_order_master_ModelDto>((robj[Token.GetStr(1)]).ToString(), ClientSynBusiness.JsonSeriSetting);
                            orderMaster.IsSelected = selected;
                            Log4NetService.NotesToFile(Token.GetStr(690) + orderMaster.orderview + Token.GetStr(691) + orderMaster.orderstatus.ToString() + orderMaster.orderstatusText + Token.GetStr(692));
                        }
                    }
                    else
                    {
                        rsMsg = (robj[Token.GetStr(2)]).ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                // A network or parse failure returns a failed result with the exception text; the
                // order object passed in is returned unchanged.
                rsMsg = ex.Message;
                Log4NetService.NotesToFile(Token.GetStr(693) + ex.ToString());
            }

            return new BusunessResult(rsIsSuccess, rsMsg, orderMaster);
        }

    }

}
