/*
 * Places delivery-platform orders into the local system and drives the matching remote takeout
 * service actions for them. AutoGenOrder picks a bill type from the platform and skips orders
 * already stored locally or lacking detail lines. It stores a consumption bill only for non-online
 * payments, then confirms the order remotely and may print a copy. GetOrderInfo, Syn,
 * ConfirmOrder, RefundAgreeOrder and CancelOrder all build the same request: order identifiers
 * plus GetSID and GetPWD are serialized to JSON and posted as the single form field "jsonParabase"
 * to a path under TakeOutURI. Each reads the reply through isSuccessOne and logs exceptions
 * instead of throwing them.
 */
using ComBusinessLayer.IWebApiBusiness;
using ComBusinessLayer.WebApiBusiness;
using Models;
using Models.ClientModels;
using Models.DtoModels;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SeviceLayer;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using static ComBusinessLayer.WebApiBusiness.ClientSynBusiness;
using static Models.Constants;

namespace ComBusinessLayer.BaseBusiness
{
    public partial class TakeOutBusiness : ITakeOutBusiness
    {
        /// <summary>
        /// Returns -2 when the order is already stored locally, -1 when it has no detail lines or
        /// SaveBill fails, and 1 otherwise. A failed remote confirmation still yields 1, because
        /// only local storage decides the result.
        /// </summary>
        public int AutoGenOrder(t_takeout_order_master_ModelDto orderMaster)
        {
            // bill stays 0 when takeout matches neither platform, and the duplicate lookup below
            // then runs with bill type 0.
            int bill = 0;
            if (orderMaster.takeout == (int)takeoutType.meituan)
            {
                bill = (int)billType.meituan4;
            }
            else if (orderMaster.takeout == (int)takeoutType.eleme)
            {
                bill = (int)billType.eleme3;
            }
            // The duplicate check runs before anything is saved, so an order seen again in a later
            // poll is not stored a second time.
            if (getLocalBillCount(orderMaster.orderview, bill) > 0)
            {
                Log4NetService.NotesToFile("开始自动下单：序号" + orderMaster.sort + ";订单流水" + orderMaster.orderview + "已存在，忽略处理！");
                return -2;
            }
            //查询详情
            if (orderMaster.detail == null || orderMaster.detail.Count <= 0)
            {
                Log4NetService.NotesToFile("开始自动下单：序号" + orderMaster.sort + ";订单流水" + orderMaster.orderview + "没有订单明细，此次跳过处理！");
                return -1;
            }
            //开始处理
            bool addOK = false;
            // Online-paid orders skip SaveBill entirely. Only other payment types write the
            // consumption bill, with null as its second argument.
            if (orderMaster.paytype == (int)takeoutPayType.online)
            {
                //线上支付直接入库
                addOK = true;
            }
            //线下支付，消费清单入库
            else if (SaveBill(orderMaster, null))
            {
                addOK = true;
            }
            else
            {
                Log4NetService.NotesToFile("开始自动下单：序号" + orderMaster.sort + ";订单流水" + orderMaster.orderview + "入库失败，此次跳过处理！");
                return -1;
            }

            // Both failure paths above have already returned, so addOK is true whenever this line
            // is reached.
            if (addOK)
            {
                // The shared upload flag is raised before the remote confirmation, so it is set
                // even if the confirmation fails.
                CommBusiness.UploadTakeOutOrder = true;
                //订单确认
                BusunessResult result = ConfirmOrder(orderMaster);
                // Only the status and confirmation time are copied back from the reply, so every
                // other field of the caller's order is kept. When Success is false, the order
                // keeps its old status and printing still follows.
                if (result.Success)
                {
                    // ConfirmOrder hands back either a new object built from the reply or, when
                    // the reply has no data, the same instance that was passed in. In the second
                    // case these two assignments change nothing.
                    t_takeout_order_master_ModelDto rMaster = (t_takeout_order_master_ModelDto)result.Data;
                    orderMaster.orderstatus = rMaster.orderstatus;
                    orderMaster.orderconfirmtime = rMaster.orderconfirmtime;
                }
                if (GetOrderAutoPrintFlag())
                {
                    // Printing gets a deep clone, so whatever the print path does to its copy does
                    // not reach orderMaster.
                    PrintOrder(orderMaster.DeepClone());
                }
            }
            return 1;
        }

        /// <summary>
        /// 获取订单信息
        /// </summary>
        /// <param name="order"></param>
        /// <returns></returns>
        private int GetOrderStatus(t_takeout_order_master_ModelDto order)
        {
            //查询最新订单
            //如果状态变化，则直接忽略，并通知说明情况
            BusunessResult bg_result = GetOrderInfo(order);
            // A failed lookup, or one that returns no data, falls through to 1, so network trouble
            // never blocks the order here.
            if (bg_result.Success && bg_result.Data != null)
            {
                t_takeout_order_master_ModelDto _order = (t_takeout_order_master_ModelDto)bg_result.Data;
                // Gives -1 only when the local status is 0 and the fresh remote status is neither
                // paying nor newOrder. For example, a local 0 with a remote paying yields 1, and a
                // local non-zero status yields 1 whatever the remote value is.
                if (_order != null && order.orderstatus == 0 && _order.orderstatus != (int)takeoutPayStatus.paying && _order.orderstatus != (int)takeoutPayStatus.newOrder)
                {
                    Log4NetService.NotesToFile("开始自动下单：序号" + order.sort + ";订单流水" + order.orderview + "状态已变更！之前状态=" + order.orderstatusText + ";变更后=" + _order.orderstatusText + "订单状态=" + _order.orderstatus + ",忽略处理！");
                    return -1;
                }
            }
            return 1;
        }

        /// <summary>
        /// Success is true whenever isSuccessOne accepts the reply, even if "data" is empty and the
        /// returned order is null. Callers must check Data as well as Success.
        /// </summary>
        public BusunessResult GetOrderInfo(t_takeout_order_master_ModelDto orderMaster)
        {
            bool success = false;
            string msg = "";
            t_takeout_order_master_ModelDto order_master = null;

            // The first dictionary is serialized to JSON and becomes the only value of the second,
            // whose key and value arrays go to HttpUtils.request as matching parallel arrays.
            Dictionary<string, object> dic_base = new Dictionary<string, object>();
            Dictionary<string, string> dic_base_e = new Dictionary<string, string>();
            try
            {
                dic_base.Add("takeout", orderMaster.takeout);
                dic_base.Add("sid", GetSID());
                dic_base.Add("pwd", GetPWD());
                dic_base.Add("id", orderMaster.id);
                dic_base.Add("orderId", orderMaster.orderid);
                dic_base.Add("shopId", orderMaster.shopid);

                string post_base = JsonConvert.SerializeObject(dic_base);
                dic_base_e.Add("jsonParabase", post_base);
                var keyBase = dic_base_e.Keys.ToArray();
                var valueBase = dic_base_e.Values.ToArray();


                string orderInfoURL = TakeOutURI + "yTakeOut/getOrderInfo";
                Log4NetService.NotesToFile("开始自动下单请求-2.获取订单详情：");
                string dataPost = HttpUtils.request(orderInfoURL, keyBase, valueBase, 100);
                Log4NetService.NotesToFile("开始自动下单请求-2.获取订单详情返回结果：" + dataPost);
                if (!string.IsNullOrWhiteSpace(dataPost))
                {
                    // A reply that is valid JSON but not an object fails this cast; the catch
                    // below turns that into the returned message.
                    JObject jo = (JObject)JsonConvert.DeserializeObject(dataPost, JsonSeriSetting);
                    if (isSuccessOne(jo))
                    {
                        success = true;
                        if (jo["data"] != null && !string.IsNullOrWhiteSpace(jo["data"].ToString()))
                        {
                            order_master = JsonConvert.DeserializeObject<t_takeout_order_master_ModelDto>(jo["data"].ToString(), JsonSeriSetting);
                        }
                    }
                    else
                    {
                        // If the reply has no "msg" member, this line throws, and the exception
                        // message becomes msg instead.
                        msg = jo["msg"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                msg = ex.Message;
                Log4NetService.NotesToFile("3.自动下单：获取订单详情异常！" + ex.ToString());
            }
            return new BusunessResult(success, msg, order_master);
        }

        /// <summary>
        /// 同步设备店铺信息
        /// </summary>
        public void Syn()
        {
            // Without a SID no request is made and order_master_lst is left exactly as it was.
            if (string.IsNullOrWhiteSpace(GetSID()))
            {
                return;
            }
            Dictionary<string, object> dic_base = new Dictionary<string, object>();
            Dictionary<string, string> dic_base_e = new Dictionary<string, string>();
            try
            {
                // The device type goes out as the integer 0 alongside the SID and password; no
                // order identifiers are sent.
                dic_base.Add("device_type", 0);
                dic_base.Add("sid", GetSID());
                dic_base.Add("pwd", GetPWD());

                string post_base = JsonConvert.SerializeObject(dic_base);
                dic_base_e.Add("jsonParabase", post_base);
                var keyBase = dic_base_e.Keys.ToArray();
                var valueBase = dic_base_e.Values.ToArray();


                string orderInfoURL = TakeOutURI + "yTakeOut/PollGetTakeOutList";
                Log4NetService.NotesToFile("开始外卖订单联网请求-0.获取订单列表：");
                string dataPost = HttpUtils.request(orderInfoURL, keyBase, valueBase, 100);
                Log4NetService.NotesToFile("开始外卖订单联网请求-0.获取订单列表返回结果：" + dataPost);
                if (!string.IsNullOrWhiteSpace(dataPost))
                {
                    JObject jo = (JObject)JsonConvert.DeserializeObject(dataPost, JsonSeriSetting);
                    if (isSuccessOne(jo))
                    {
                        // The shared list is cleared only when "data" exists. An unsuccessful
                        // reply, an empty response or an exception leaves the previous list in
                        // place.
                        if (jo["data"] != null)
                        {
                            // Clear empties the existing list object, and the next step swaps in a
                            // new one. Code holding a reference to the old list therefore sees it
                            // empty, not the fresh orders.
                            order_master_lst.Clear();
                            if (!string.IsNullOrWhiteSpace(jo["data"].ToString()))
                            {
                                // If "data" is present but blank, the list stays cleared, with
                                // zero orders.
                                order_master_lst = JsonConvert.DeserializeObject<List<t_takeout_order_master_ModelDto>>(jo["data"].ToString(), JsonSeriSetting);
                            }
                        }
                    }
                    else
                    {
                        string msg = jo["msg"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                string msg = ex.Message;
                Log4NetService.NotesToFile("自动下单，外卖订单联网请求-0.获取订单列表异常！" + ex.ToString());
            }
        }

        /// <summary>
        /// 确认订单-2.
        /// </summary>
        /// <param name="orderMaster"></param>
        /// <returns></returns>
        public BusunessResult ConfirmOrder(t_takeout_order_master_ModelDto orderMaster)
        {
            // Success means the service accepted the confirmation. Data is the updated order from
            // the reply when the reply carries one, and the original instance otherwise.
            bool success = false;
            string msg = "";
            Dictionary<string, object> dic_base = new Dictionary<string, object>();
            Dictionary<string, string> dic_base_e = new Dictionary<string, string>();
            try
            {
                dic_base.Add("takeout", orderMaster.takeout);
                dic_base.Add("sid", GetSID());
                dic_base.Add("pwd", GetPWD());
                dic_base.Add("id", orderMaster.id);
                dic_base.Add("orderId", orderMaster.orderid);
                dic_base.Add("shopId", orderMaster.shopid);

                string post_base = JsonConvert.SerializeObject(dic_base);
                dic_base_e.Add("jsonParabase", post_base);
                var keyBase = dic_base_e.Keys.ToArray();
                var valueBase = dic_base_e.Values.ToArray();


                string ConfirmOrderURL = TakeOutURI + "yTakeOut/confirmOrder";
                Log4NetService.NotesToFile("自动下单,2.联网确认订单请求：" + orderMaster.orderid);
                string dataPost = HttpUtils.request(ConfirmOrderURL, keyBase, valueBase, 100);
                Log4NetService.NotesToFile("自动下单，2.联网确认订单请求返回结果" + dataPost);
                if (!string.IsNullOrWhiteSpace(dataPost))
                {
                    JObject jo = (JObject)JsonConvert.DeserializeObject(dataPost, JsonSeriSetting);
                    if (isSuccessOne(jo))
                    {
                        success = true;
                        if (jo["data"] != null && !string.IsNullOrWhiteSpace(jo["data"].ToString()))
                        {
                            // The order is rebuilt from the reply JSON, so the local selection
                            // flag is saved first and put back onto the new object.
                            bool isSelected = orderMaster.IsSelected;
                            orderMaster = JsonConvert.DeserializeObject<t_takeout_order_master_ModelDto>(jo["data"].ToString(), JsonSeriSetting);
                            orderMaster.IsSelected = isSelected;
                            Log4NetService.NotesToFile("联网请求确认外卖订单成功，订单号：" + orderMaster.orderview + ",状态：" + orderMaster.orderstatus + orderMaster.orderstatusText + "");
                        }
                    }
                    else
                    {
                        msg = jo["msg"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                msg = ex.Message;
                Log4NetService.NotesToFile("自动下单，2.联网确认订单异常！" + ex.ToString());
            }
            // Reassigning the parameter does not change the caller's reference; callers read the
            // updated order from Data, as AutoGenOrder does.
            return new BusunessResult(success, msg, orderMaster);
        }
        /// <summary>
        /// 同意退单
        /// </summary>
        /// <param name="orderMaster"></param>
        /// <returns></returns>
        public BusunessResult RefundAgreeOrder(t_takeout_order_master_ModelDto orderMaster)
        {
            // Uses the same payload and reply handling as ConfirmOrder, but calls a path under
            // "Synchro/" rather than "yTakeOut/".
            bool success = false;
            string msg = "";
            try
            {
                // Both dictionaries are built inside the try here, so a failure while reading
                // orderMaster fields is also caught and reported through msg.
                Dictionary<string, object> dic_base = new Dictionary<string, object>();
                Dictionary<string, string> dic_base_e = new Dictionary<string, string>();
                dic_base.Add("takeout", orderMaster.takeout);
                dic_base.Add("sid", GetSID());
                dic_base.Add("pwd", GetPWD());
                dic_base.Add("id", orderMaster.id);
                dic_base.Add("orderId", orderMaster.orderid);
                dic_base.Add("shopId", orderMaster.shopid);

                string post_base = JsonConvert.SerializeObject(dic_base);
                dic_base_e.Add("jsonParabase", post_base);
                var keyBase = dic_base_e.Keys.ToArray();
                var valueBase = dic_base_e.Values.ToArray();


                string confirmURL = TakeOutURI + "Synchro/refundAgreeOrder";
                Log4NetService.NotesToFile("开始联网请求同意退单：");
                string dataPost = HttpUtils.request(confirmURL, keyBase, valueBase, 100);
                Log4NetService.NotesToFile("联网请求同意退单返回结果" + dataPost);
                if (!string.IsNullOrWhiteSpace(dataPost))
                {
                    JObject jo = (JObject)JsonConvert.DeserializeObject(dataPost, JsonSeriSetting);
                    if (isSuccessOne(jo))
                    {
                        success = true;
                        if (jo["data"] != null && !string.IsNullOrWhiteSpace(jo["data"].ToString()))
                        {
                            // Keeps the local selection flag across the replacement of orderMaster
                            // by the order parsed from the reply.
                            bool isSelected = orderMaster.IsSelected;
                            orderMaster = JsonConvert.DeserializeObject<t_takeout_order_master_ModelDto>(jo["data"].ToString(), JsonSeriSetting);
                            orderMaster.IsSelected = isSelected;
                            Log4NetService.NotesToFile("请求同意退单成功，订单号：" + orderMaster.orderview + ",状态：" + orderMaster.orderstatus + orderMaster.orderstatusText + "");
                        }
                    }
                    else
                    {
                        msg = jo["msg"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                msg = ex.Message;
                Log4NetService.NotesToFile("请求同意退单异常！" + ex.ToString());
            }
            return new BusunessResult(success, msg, orderMaster);
        }
        /// <summary>
        /// 取消订单
        /// </summary>
        /// <param name="orderMaster"></param>
        /// <param name="memo"></param>
        /// <returns></returns>
        public BusunessResult CancelOrder(t_takeout_order_master_ModelDto orderMaster, string memo)
        {

            // Sends the same order identifiers as ConfirmOrder plus a free-text reason and a fixed
            // reason code. The reply is handled the same way, including keeping the selection
            // flag.
            bool success = false;
            string msg = "";
            try
            {
                Dictionary<string, object> dic_base = new Dictionary<string, object>();
                Dictionary<string, string> dic_base_e = new Dictionary<string, string>();
                dic_base.Add("takeout", orderMaster.takeout);
                dic_base.Add("sid", GetSID());
                dic_base.Add("pwd", GetPWD());
                dic_base.Add("id", orderMaster.id);
                dic_base.Add("orderId", orderMaster.orderid);
                dic_base.Add("shopId", orderMaster.shopid);
                // memo is sent as given, so a null memo goes out as a JSON null under "reason".
                dic_base.Add("reason", memo);
                // 201-餐厅拒单  202-餐厅信息确认有误 203-所有菜品已售完 204-餐厅暂时无法配送 205-其他 默认201
                dic_base.Add("reasonCode", "201");

                string post_base = JsonConvert.SerializeObject(dic_base);
                dic_base_e.Add("jsonParabase", post_base);
                var keyBase = dic_base_e.Keys.ToArray();
                var valueBase = dic_base_e.Values.ToArray();


                string ConfirmOrderURL = TakeOutURI + "yTakeOut/cancelOrder";
                Log4NetService.NotesToFile("开始联网请求取消订单：");
                string dataPost = HttpUtils.request(ConfirmOrderURL, keyBase, valueBase, 100);
                Log4NetService.NotesToFile("取消订单请求返回结果" + dataPost);
                if (!string.IsNullOrWhiteSpace(dataPost))
                {
                    JObject jo = (JObject)JsonConvert.DeserializeObject(dataPost, JsonSeriSetting);
                    if (isSuccessOne(jo))
                    {
                        success = true;
                        // With success but no "data", the returned order is the unchanged instance
                        // that was passed in.
                        if (jo["data"] != null && !string.IsNullOrWhiteSpace(jo["data"].ToString()))
                        {
                            bool isSelected = orderMaster.IsSelected;
                            orderMaster = JsonConvert.DeserializeObject<t_takeout_order_master_ModelDto>(jo["data"].ToString(), JsonSeriSetting);
                            orderMaster.IsSelected = isSelected;
                            Log4NetService.NotesToFile("联网取消订单成功，订单号：" + orderMaster.orderview + ",状态：" + orderMaster.orderstatus + orderMaster.orderstatusText + "");
                        }
                    }
                    else
                    {
                        msg = jo["msg"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                msg = ex.Message;
                Log4NetService.NotesToFile("联网取消订单异常！" + ex.ToString());
            }
            // msg stays empty on success. It holds the service "msg" text or the exception message
            // when the call fails.
            return new BusunessResult(success, msg, orderMaster);
        }
    }
}
