/*
 * Sends a terminal's replies on takeout orders to a remote service, applies order events pushed by
 * delivery platforms, and writes local refund bills. The two outgoing calls post a single "data"
 * form field holding JSON and, on success, hand back the server's copy of the order with the
 * operator's selection flag kept. The push handlers read the "data" property of a JObject into an
 * order DTO. They then copy selected fields onto the matching entry of the shared
 * t_takeout_order_master_ModelDtosList, so bound screens see the change. Refund bills are written
 * only when the order has a local sale bill and no existing return bill. A refund bill's master,
 * details, payments, flow record and cook records are saved together in one SaveOrder call.
 */
using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer.IWebApiBusiness;
using ComBusinessLayer.WebApiBusiness;
using Models.ClientModels;
using Models.ClientModels.WebApi;
using Models.DBModels;
using Models.DtoModels;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SeviceLayer;
using SeviceLayer.DbService;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace ComBusinessLayer.BaseBusiness
{
    /// <summary>
    /// 外卖业务类
    /// </summary>
    public partial class TakeOutBusiness : ITakeOutBusiness
    {
        #region 外卖订单类型1 - 美团外卖，2 - 饿了么)

        /// <summary>
        /// 执行外卖订单操作 - 拒绝退款
        /// </summary>
        /// <param name="orderMaster"></param>
        /// <param name="reason"></param>
        /// <returns></returns>
        public BusunessResult RefundDisAgreeOrder(t_takeout_order_master_ModelDto orderMaster,string reason)
        {
            // Both values stay at their failure defaults unless a reply arrives, so an empty reply
            // returns false, an empty message and the caller's unchanged order.
            bool isSuccess = false;
            string message = "";
            try
            {
                #region 接口数据传输说明

                //输入：
                ////{
                //"takeout"①：1,// 外卖订单类型(1 - 美团外卖，2 - 饿了么)
                //"sid"：商户编号
                //"pwd"：通讯密钥
                //"id"：t_takeout_order_master外卖订单主表ID, 
                //"orderid":外卖订单编号,
                //"shopid":第三方外卖平台商户编号,
                //"updatetime":最后更新时间,
                //"reason":拒绝退款原因,
                //}
                //输出：
                //{
                //"resultid":执行结果标识(0 - 成功，1 - 失败),
                //"message":执行结果说明
                //"model":t_takeout_order_master
                //}
                #endregion

                #region 组织发送的数据
                string json = JsonConvert.SerializeObject(new Dictionary<string, object> {
                    {"takeout",orderMaster.takeout },
                    {"sid",GetSID()},
                    {"pwd",GetPWD()},
                    {"id",orderMaster.id},
                    {"orderid",orderMaster.orderid},
                    {"shopid",orderMaster.shopid},
                    {"updatetime",""},
                    {"reason",reason},
                });

                #endregion

                // The body has exactly one field, "data", carrying the whole JSON; keys and
                // valuess are parallel arrays, so index 0 of each forms that one pair.
                Dictionary<string, string> dictIPArgv = new Dictionary<string, string>();
                dictIPArgv.Add("data", json);
                string[] keys = dictIPArgv.Keys.ToArray();
                string[] valuess = dictIPArgv.Values.ToArray();

                //调用远程接口
                string URI = Constants.TakeOutURI + "/iRefundDisAgreeOrder";
                Log4NetService.NotesToFile("请求地址");
                string req = HttpUtils.request(URI, keys, valuess,100);
                // The raw reply is logged before parsing, so a reply that fails to parse still
                // leaves its text in the log.
                Log4NetService.NotesToFile("接收数据" + req);

                // A blank or whitespace reply skips parsing and leaves the result as a failure
                // with no message.
                if (!string.IsNullOrWhiteSpace(req))
                {

                    JObject jo = (JObject)JsonConvert.DeserializeObject(req, ClientSynBusiness.JsonSeriSetting);

                    // Success is decided by ClientSynBusiness.isSuccessOne; the server's message
                    // is read only on the failure branch.
                    if (ClientSynBusiness.isSuccessOne(jo))
                    {
                        //赋值
                        isSuccess = true;

                        // A success reply without a model still reports success but returns the
                        // caller's original order object.
                        if (jo["model"] != null && !string.IsNullOrWhiteSpace(jo["model"].ToString()))
                        {
                            // The selection flag is captured before the reference is replaced,
                            // because the deserialised copy would otherwise carry whatever the
                            // server JSON holds and the row would lose its selected state.
                            bool orderMasterIsSelected = orderMaster.IsSelected;
                            //这个至关重要 要么传orderMaster 实例过去，要么做手动同步 否则页面不刷新
                            orderMaster = JsonConvert.DeserializeObject<t_takeout_order_master_ModelDto>(jo["model"].ToString(), ClientSynBusiness.JsonSeriSetting);

                            //设置是否选中
                            orderMaster.IsSelected = orderMasterIsSelected;
                            Log4NetService.NotesToFile("更新同步序号==" + orderMaster.sort.ToString() + "订单流水号==" + orderMaster.orderview + "订单状态==" + orderMaster.orderstatus.ToString() + orderMaster.orderstatusText + "结束.");

                        }
                    }
                    else
                    {
                        // The server's explanation becomes the result text so the caller can show
                        // why the refusal was rejected.
                        message = jo["message"].ToString();
                    }
                }


            }
            catch (Exception exc)
            {
                // An exception raised after isSuccess was set, such as a failing model parse,
                // leaves isSuccess true, so the result reports success together with the exception
                // text.
                message = exc.Message;
                Log4NetService.NotesToFile("执行外卖订单操作 - 消息处理失败2.。。:" + exc.ToString());
            }

            // Callers must take the order from the result, since reassigning the parameter above
            // does not change the object they passed in.
            return new BusunessResult(isSuccess, message, orderMaster);

        }

        /// <summary>
        /// 执行外卖订单操作 - 回复催单
        /// </summary>
        /// <param name="orderMaster"></param>
        /// <param name="reason"></param>
        public BusunessResult ReplyReminderOrder(t_takeout_order_master_ModelDto orderMaster,string reason)
        {
            // Same flow as the refund refusal: defaults mean failure until a successful reply is
            // parsed.
            bool isSuccess = false;
            string message = "";
            try
            {
                #region 接口数据传输说明

                //输入：
                ////{
                //"takeout"①：1,// 外卖订单类型(1 - 美团外卖，2 - 饿了么)
                //"sid"：商户编号
                //"pwd"：通讯密钥
                //"id"：t_takeout_order_master外卖订单主表ID, 
                //"orderid":外卖订单编号,
                //"shopid":第三方外卖平台商户编号,
                //"updatetime":最后更新时间,
                //"reason":回复内容,
                //"remindid":催单编号,
                //}
                //输出：
                //{
                //"resultid":执行结果标识(0 - 成功，1 - 失败),
                //"message":执行结果说明
                //"model":t_takeout_order_master
                //}
                #endregion

                #region 组织发送的数据
                string json = JsonConvert.SerializeObject(new Dictionary<string, object> {
                    {"takeout",orderMaster.takeout },
                    {"sid",GetSID()},
                    {"pwd",GetPWD()},
                    {"id",orderMaster.id},
                    {"orderid",orderMaster.orderid},
                    {"shopid",orderMaster.shopid},
                    {"updatetime",""},
                    {"reason",reason},
                    {"remindid",orderMaster.remindid},
                });

                #endregion

                // The payload is the refusal payload plus remindid taken from the order, so the
                // order must already hold the reminder id that UpdateReminderOrder copies in.
                Dictionary<string, string> dictIPArgv = new Dictionary<string, string>();
                dictIPArgv.Add("data", json);
                string[] keys = dictIPArgv.Keys.ToArray();
                string[] valuess = dictIPArgv.Values.ToArray();

                //调用远程接口
                string URI = Constants.TakeOutURI + "/iReplyReminderOrder";
                Log4NetService.NotesToFile("请求地址");
                string req = HttpUtils.request(URI, keys, valuess,100);
                // Logged before parsing so an unparsable reply is still recorded.
                Log4NetService.NotesToFile("接收数据" + req);

                if (!string.IsNullOrWhiteSpace(req))
                {

                    JObject jo = (JObject)JsonConvert.DeserializeObject(req, ClientSynBusiness.JsonSeriSetting);

                    // Failure replies supply the message; success replies may or may not carry a
                    // refreshed model.
                    if (ClientSynBusiness.isSuccessOne(jo))
                    {
                        //赋值
                        isSuccess = true;

                        if (jo["model"] != null && !string.IsNullOrWhiteSpace(jo["model"].ToString()))
                        {

                            // Keep the row's selection across the swap to the server's copy, as in
                            // the refusal method.
                            bool orderMasterIsSelected = orderMaster.IsSelected;
                            //这个至关重要 要么传orderMaster 实例过去，要么做手动同步 否则页面不刷新
                            orderMaster = JsonConvert.DeserializeObject<t_takeout_order_master_ModelDto>(jo["model"].ToString(), ClientSynBusiness.JsonSeriSetting);

                            //设置是否选中
                            orderMaster.IsSelected = orderMasterIsSelected;

                            Log4NetService.NotesToFile("更新同步序号==" + orderMaster.sort.ToString() + "订单流水号==" + orderMaster.orderview + "订单状态==" + orderMaster.orderstatus.ToString() + orderMaster.orderstatusText + "结束.");

                        }
                    }
                    else
                    {
                        message = jo["message"].ToString();
                    }
                }


            }
            catch (Exception exc)
            {
                message = exc.Message;
                Log4NetService.NotesToFile("执行外卖订单操作 - 消息处理失败2.。。:" + exc.ToString());
            }

            // The returned object is the server's copy when a model came back, otherwise the
            // caller's original.
            return new BusunessResult(isSuccess, message, orderMaster);
        }

        /// <summary>
        /// 更新取消订单
        /// </summary>
        /// <param name="obj"></param>
        public void UpdateCancel(JObject obj)
        {

            if (obj != null)
            {
                // Logging only; the lookups below still read obj directly.
                Log4NetService.NotesToFile("UpdateCancel" + obj.ToString());
            }

            string data = "";
            // The order travels as a JSON string in the "data" property; a missing or blank value
            // ends the handler with nothing changed.
            if (obj["data"] != null && !string.IsNullOrWhiteSpace(obj["data"].ToString()))
            {
                data = obj["data"].ToString();
            }

            if (string.IsNullOrWhiteSpace(data))
            {
                return;
            }

            t_takeout_order_master_ModelDto model = JsonConvert.DeserializeObject<t_takeout_order_master_ModelDto>(data, ClientSynBusiness.JsonSeriSetting);

            //外卖需要业务处理
            if (model != null && !string.IsNullOrWhiteSpace(model.orderid))
            {
                // Matching is by orderid, and only the first entry in the shared list with that id
                // is updated.
                t_takeout_order_master_ModelDto exitMaster = t_takeout_order_master_ModelDtosList.FirstOrDefault(m => m.orderid == model.orderid);
                if (exitMaster != null)
                {
                    //exitMaster = model; 不能这样写 会丢掉view 绑定联动
                    exitMaster.orderstatus = model.orderstatus;
                    // Fields are copied one by one instead of replacing the list element, so the
                    // object that views are bound to stays the same instance and they refresh
                    // through it.
                    exitMaster.orderapprefundtime = model.orderapprefundtime;
                    exitMaster.ordercanceltime = model.ordercanceltime;


                    // Orders with takeout 5 get only the on-screen status update; every other type
                    // also gets a return bill.
                    if (model.takeout != 5)
                    {
                        //生成一笔退款/退菜账单
                        if (AddSaveReturnBill(model) < 0)
                        {
                            // AddSaveReturnBill signals failure with a negative value; the handler
                            // logs it and stops.
                            Log4NetService.NotesToFile("生成一笔外卖退款账单[取消]失败。。。 sort:" + model.sort.ToString() + " orderview:" + model.orderview + "。");
                            return;
                        }
                    }




                }
                else
                {
                    // A cancellation for an order this terminal never listed produces no bill,
                    // since there is no local sale to reverse.
                    Log4NetService.NotesToFile("未收到下单，直接取消 orderview:" + model.orderview + "，不进行退款账单生成。");
                }
            }


        }

        /// <summary>
        /// 外卖平台退菜时更新订单(订单已退款/退款已拒绝/订单全部退菜/菜品部分退菜) 2021/05/07 增加处理
        /// </summary>
        /// <param name="obj"></param>
        public void ReturnBill(JObject obj)
        {

            if (obj != null)
            {
                Log4NetService.NotesToFile("ReturnBill若干退菜单" + obj.ToString());
            }

            string data = "";
            if (obj["data"] != null && !string.IsNullOrWhiteSpace(obj["data"].ToString()))
            {
                data = obj["data"].ToString();
            }

            if (string.IsNullOrWhiteSpace(data))
            {
                return;
            }

            t_takeout_order_master_ModelDto model = JsonConvert.DeserializeObject<t_takeout_order_master_ModelDto>(data, ClientSynBusiness.JsonSeriSetting);
            // A payload that deserialises to null is logged with its raw data so it can be
            // inspected.
            if (model == null)
            {
                Log4NetService.NotesToFile("生成一笔退款/退菜账单 订单数据为空 data:" + data);
                return ;
            }


            //外卖需要业务处理
            t_takeout_order_master_ModelDto exitMaster = t_takeout_order_master_ModelDtosList.FirstOrDefault(m => m.orderid == model.orderid);
            // The listed order's status is set to 12 whatever status the payload carries.
            if (exitMaster != null)
            {
                //exitMaster = model; 不能这样写 会丢掉view 绑定联动
                exitMaster.orderstatus = 12;

            }
            // billType stays 0 for any takeout other than 1 or 2; takeout 1 gives 6 and takeout 2
            // gives 5, matching the local bill type used in the two counts below.
            int billType = 0;
            if (model.takeout == 1
                )//:美团外卖，2 - 饿了么
            {
                billType = 6;
            }
            else if (model.takeout == 2)
            {
                billType = 5;

            }
            //加个判断，如果已经退款 ，就不进行退款生成账单步骤了

            if (getReturnBillCount(model.orderview, billType) > 0)
            {
                // An existing return bill with the same number and type means this event is a
                // repeat, so no second refund bill is written.
                Log4NetService.NotesToFile("生成一笔已生成退款/退菜账单 跳过 sort:" + model.sort.ToString() + " orderview:" + model.orderview + "");
                return;
            }

            //优化取消单
            //operationType
            if (getLocalBillCount(model.orderview, billType) <= 0)
            {
                // With no local sale bill under this number and type there is nothing to reverse,
                // so the event is treated as a cancelled order and skipped.
                Log4NetService.NotesToFile("生成一笔退款/退菜账单 取消单跳过 sort:" + model.sort.ToString() + " orderview:" + model.orderview + "");
                return;
            }
            // Both checks above run before saving so one refund can't produce two bills and a
            // bill-less order can't produce a refund.
            if (SaveReturnBill(model))
            {//退款账单保存成功时
                Log4NetService.NotesToFile("生成一笔退款/退菜账单 sort:" + model.sort.ToString() + " orderview:" + model.orderview + "");
                PayBusiness payBusiness = new PayBusiness();
            }
            else
            {
                Log4NetService.NotesToFile("生成一笔退款/退菜账单失败。。。 sort:" + model.sort.ToString() + " orderview:" + model.orderview + "");
            }

        }

        /// <summary>
        /// 外卖平台退菜时更新订单(订单已退款/退款已拒绝/订单全部退菜/菜品部分退菜) 2021/05/07 增加处理
        /// </summary>
        /// <param name="order"></param>
        public void ReturnBill(t_takeout_order_master_ModelDto order)
        {

            // Overload for callers that already hold the DTO; it applies the same bill checks but
            // does not touch the on-screen status.
            if (order == null)
            {
                return ;
            }
            //外卖需要业务处理
            t_takeout_order_master_ModelDto exitMaster = t_takeout_order_master_ModelDtosList.FirstOrDefault(m => m.orderid == order.orderid);
          
            // Same mapping as the JObject overload: takeout 1 gives 6, takeout 2 gives 5, any
            // other value gives 0.
            int billType = 0;
            if (order.takeout == 1
                )//:美团外卖，2 - 饿了么
            {
                billType = 6;
            }
            else if (order.takeout == 2)
            {
                billType = 5;

            }
            //加个判断，如果已经退款 ，就不进行退款生成账单步骤了

            if (getReturnBillCount(order.orderview, billType) > 0)
            {
                // Skips when a return bill already exists, so repeated calls for the same order
                // are harmless.
                Log4NetService.NotesToFile("生成一笔已生成退款/退菜账单 跳过 sort:" + order.sort.ToString() + " orderview:" + order.orderview + "");
                return;
            }

            //优化取消单
            //operationType
            if (getLocalBillCount(order.orderview, billType) <= 0)
            {
                // No local sale bill exists to reverse, so no refund bill is created.
                Log4NetService.NotesToFile("生成一笔退款/退菜账单 取消单跳过 sort:" + order.sort.ToString() + " orderview:" + order.orderview + "");
                return;
            }
            // Success and failure are only logged; the caller gets no result from this method.
            if (SaveReturnBill(order))
            {//退款账单保存成功时
                Log4NetService.NotesToFile("生成一笔退款/退菜账单 sort:" + order.sort.ToString() + " orderview:" + order.orderview + "");
                PayBusiness payBusiness = new PayBusiness();

               
            }
            else
            {
                Log4NetService.NotesToFile("生成一笔退款/退菜账单失败。。。 sort:" + order.sort.ToString() + " orderview:" + order.orderview + "");
            }
        }


        /// <summary>
        /// 获取上传销售账单状态不是7的账单
        /// </summary>
        /// <returns></returns>
        public int getReturnBillCount(string billno, int billtype)
        {
            // Counts sale masters for this terminal's SID with the given bill number and type
            // whose synstate is not 7. Single quotes in billno are doubled so the value stays
            // inside its quoted literal, and a null billno becomes an empty string.
            string sql = string.Format(@"select count(*) from t_sale_master where  SID='{0}' and synstate<>7 and billno='{1}'  and billtype='{2}'", CommBusiness.GetSID(), (billno ?? "").Replace("'", "''"), billtype);
            object count = DbHelper.ExecuteScalar(sql);
            // A null scalar is treated as zero rows.
            if (count != null)
                return Convert.ToInt32(count);
            else
                return 0;
        }

        /// <summary>
        /// Builds a negative copy of the order's sale and saves it as one unit. Each builder
        /// receives the pieces made before it (the master's payment and saleid, then the details),
        /// so the steps must run in this order.
        /// </summary>
        public bool SaveReturnBill(t_takeout_order_master_ModelDto orderMaster)
        {
            // Logs the full order JSON so a failed bill can be rebuilt from the log.
            Log4NetService.NotesToFile("生成一笔退款/退菜账单" + orderMaster.sort.ToString() + " orderview:" + orderMaster.orderview + " model:" + JsonConvert.SerializeObject(orderMaster));
            //第一步  退菜单 主表信息
            t_sale_master saleMaster = GetsaleMasterForTakeOut(orderMaster);

            //第二部 退菜单明细信息、 
            List<t_sale_detail> saleDetail = GetsaleDetailForTakeOut(orderMaster, saleMaster);

            //第四步  退款支付信息
            List<t_sale_payway> salepayway = GetsalePayway(orderMaster, saleMaster.payment, saleMaster.saleid);

            //保存 t_takeout_flow 表流水信息
            t_takeout_flow flow = NewTakeOutFlowInfo(orderMaster, saleMaster);

            // The original order's flow amount was positive, so the refund flow is negated; for
            // example, 35.5 is stored as -35.5.
            flow.rramt = -flow.rramt;//由于原来订单加的金额为正，所以退菜要转换成负数

            //退菜活动
            List<t_sale_cook> saleCook = GetSaleCook(orderMaster, saleDetail);


            // Master, details, payments, flow and cook records go to SaveOrder in a single call,
            // and its boolean result is passed straight back.
            bool bllResult = _SaleMasterBusiness.SaveOrder(saleMaster, saleDetail, salepayway, flow, saleCook, 0);

            return bllResult;
        }

        /// <summary>
        /// 更新催单
        /// </summary>
        /// <param name="obj"></param>
        public void UpdateReminderOrder(JObject obj)
        {
            if (obj != null)
            {
                Log4NetService.NotesToFile("UpdateReminderOrder " + obj.ToString());
            }

            string data = "";
            if (obj["data"] != null && !string.IsNullOrWhiteSpace(obj["data"].ToString()))
            {
                data = obj["data"].ToString();
            }


            // A missing or blank "data" value ends the handler before any sound or update.
            if (string.IsNullOrWhiteSpace(data))
            {
                return;
            }

            t_takeout_order_master_ModelDto model = JsonConvert.DeserializeObject<t_takeout_order_master_ModelDto>(data, ClientSynBusiness.JsonSeriSetting);

            if (model.takeout == 1)
            {
                // The reminder sound is chosen by takeout: 1 plays ELMReminderOrder, 2 plays
                // MTReminderOrder, and other values play nothing.
                PlayVoice.PlayWavFile(PlayVoice.CalleNoBillStatus.ELMReminderOrder);
            }
            else if (model.takeout == 2)
            {
                PlayVoice.PlayWavFile(PlayVoice.CalleNoBillStatus.MTReminderOrder);
            }

            //外卖需要业务处理
            if (model != null && !string.IsNullOrWhiteSpace(model.orderid))
            {
                t_takeout_order_master_ModelDto exitMaster = t_takeout_order_master_ModelDtosList.FirstOrDefault(m => m.orderid == model.orderid);
                if (exitMaster != null)
                {
                    //exitMaster = model;不能这样写 会丢掉view绑定联动
                    exitMaster.orderstatus = model.orderstatus;
                    // Status, hurry time and reminder id are copied onto the bound instance;
                    // remindid is what ReplyReminderOrder later sends back.
                    exitMaster.orderhurrytime = model.orderhurrytime;
                    exitMaster.remindid = model.remindid;

                }
                else
                {
                    // A reminder for an order not in the list is logged, and a worker that calls
                    // AccountingOrderInfo with the pushed model is started.
                    Log4NetService.NotesToFile("催单 sort==" + model.sort.ToString() + " orderview:" + model.orderview + "");

                    try
                    {
                        Thread t = new Thread(delegate ()
                        {
                            // The worker catches its own exceptions, because an exception left
                            // unhandled on a separate thread would end the process instead of
                            // returning here.
                            try
                            {
                                AccountingOrderInfo(model);
                            }
                            catch (Exception ex)
                            {
                                Log4NetService.NotesToFile("第三方菜品启独立线程异常" + ex.Message);
                            }
                        });

                        // SetApartmentState is only allowed before a thread starts. IsBackground
                        // means this thread would not keep the application alive on exit.
                        t.SetApartmentState(ApartmentState.STA);
                        t.IsBackground = true;
                        t.Start();
                    }
                    catch (Exception exc)
                    {
                        // Failures while setting up the thread are logged, and the handler returns
                        // normally.
                        Log4NetService.NotesToFile("启用议退独立线程失败，调用第三方选中账单方法：" + exc.Message);
                    }
                }
            }


        }

    }
    #endregion
}
