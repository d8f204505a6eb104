/*
 * Keeps the till's takeaway orders and local sales records in step with the platform service. Two
 * methods post one form field named param, holding JSON with the store credentials from GetSID and
 * GetPWD plus the order's ids, and on success return the server's copy of the order. Three
 * handlers take a pushed JObject whose model holds an order, find the matching entry in
 * takeOutOrderList and update its fields in place. Reminder notices also play a sound chosen by
 * takeout. Refund records are written by SaveReturnBill only after ReturnBill has checked that no
 * refund bill exists for the order view number and that a local bill does.
 */
using AutoMapper;
using AutoMapper.Configuration;
using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer.WebApiBusiness;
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
using System.Windows;


namespace ComBusinessLayer.BaseBusiness
{
    public partial class TakeOutBusiness : ComBusinessLayer.IWebApiBusiness.ITakeOutBusiness
    {
        /// <summary>
        /// 退款
        /// </summary>
        /// <param name="orderMaster"></param>
        /// <param name="reason"></param>
        /// <returns></returns>
        public Models.ClientModels.BusunessResult RefundDisAgreeOrder(Models.DtoModels.t_takeout_order_master_ModelDto orderMaster, string reason)
        {
            // bSuccess and d stay false and empty unless a successful reply or an error sets them,
            // so a blank response gives a failed result with no message.
            bool bSuccess = false;
            string d = "";
            try
            {
                // The payload carries the platform type, store credentials, both order ids and the
                // reason; shopid is always sent as an empty string, and the store goes in
                // storeAccountId.
                string handOrderNoParamsJson = JsonConvert.SerializeObject(
                    new Dictionary<string, object>() {
                        {"takeout", orderMaster.takeout },
                        { "userName", this.GetSID() },
                        { "password", this.GetPWD() },
                        { "orderId", orderMaster.id },
                        { "orderNumber", orderMaster.orderid },
                        { "storeAccountId", orderMaster.shopid },
                        { "shopid", "" },
                        { "reason", reason }
                    });
                // The whole JSON goes out as the value of one form field called param, so keys and
                // vals each hold a single element.
                Dictionary<string, string> Params = new Dictionary<string, string>()
                {
                    {"param", handOrderNoParamsJson},
                };
                string[] keys = Params.Keys.ToArray();
                string[] vals = Params.Values.ToArray();
                string url = Constants.TakeOutURI + Constants.Takeout_DisAgreeRefund_URI;
                Log4NetService.NotesToFile("请求地址:");
                string result = HttpUtils.request(url, keys, vals, 100);
                Log4NetService.NotesToFile("请求返回:" + result);
                if (!string.IsNullOrWhiteSpace(result))
                {
                    JObject jsonObj = (JObject)JsonConvert.DeserializeObject(result, ClientSynBusiness.JsonSeriSetting);
                    // isSuccessOne judges the parsed reply, and only a successful one can replace
                    // the order.
                    if (ClientSynBusiness.isSuccessOne(jsonObj))
                    {
                        bSuccess = true;
                        if (jsonObj["model"] != null && !string.IsNullOrWhiteSpace(jsonObj["model"].ToString()))
                        {
                            // IsSelected is captured before the order is replaced by the server
                            // copy and set again after, so the selection survives whatever the
                            // reply carries.
                            bool isSelected = orderMaster.IsSelected;
                            orderMaster = JsonConvert.DeserializeObject<t_takeout_order_master_ModelDto>(jsonObj["model"].ToString(), ClientSynBusiness.JsonSeriSetting);
                            orderMaster.IsSelected = isSelected;
                            Log4NetService.NotesToFile("取消订单:" + orderMaster.sort + ",第" + orderMaster.orderview + "号,状态:" + orderMaster.orderstatus + orderMaster.orderstatusText);
                        }
                    }
                    else
                    {
                        // On a failure reply the server's message becomes the result message; if
                        // the reply has no message key, the resulting exception is caught below
                        // instead.
                        d = jsonObj["message"].ToString();
                    }
                }
            }
            catch (Exception Ex)
            {
                // Any exception, including network and parse errors, becomes a failed result
                // carrying its message rather than propagating to the caller.
                d = Ex.Message;
                Log4NetService.NotesToFile("退款失败:" + Ex.ToString());
            }
            // The returned order is the server copy after a successful reply with a model, and
            // otherwise the object passed in.
            return new Models.ClientModels.BusunessResult(bSuccess, d, orderMaster);
        }

        /// <summary>
        /// 同意商家退款
        /// </summary>
        /// <param name="orderMaster"></param>
        /// <param name="reason"></param>
        /// <returns></returns>
        public Models.ClientModels.BusunessResult ReplyReminderOrder(Models.DtoModels.t_takeout_order_master_ModelDto orderMaster, string reason)
        {
            bool bSuccess = false;
            string d = "";
            try
            {
                // Same payload as RefundDisAgreeOrder plus remindId, which UpdateReminderOrder
                // copies onto the listed order when a reminder arrives.
                string handOrderNoParamsJson = JsonConvert.SerializeObject(
                    new Dictionary<string, object>() {
                        {"takeout", orderMaster.takeout },
                        { "userName", this.GetSID() },
                        { "password", this.GetPWD() },
                        { "orderId", orderMaster.id },
                        { "orderNumber", orderMaster.orderid },
                        { "storeAccountId", orderMaster.shopid },
                        { "shopid", "" },
                        { "reason", reason },
                        { "remindId", orderMaster.remindid }
                    });
                Dictionary<string, string> Params = new Dictionary<string, string>()
                {
                    {"param", handOrderNoParamsJson},
                };
                string[] keys = Params.Keys.ToArray();
                string[] vals = Params.Values.ToArray();
                // Unlike RefundDisAgreeOrder, the path is written inline here and targets
                // agreeForRefund.
                string url = Constants.TakeOutURI + "/api/hardware/agreeForRefund";
                Log4NetService.NotesToFile("请求地址:");
                string result = HttpUtils.request(url, keys, vals, 100);
                Log4NetService.NotesToFile("请求返回:" + result);
                if (!string.IsNullOrWhiteSpace(result))
                {
                    JObject jsonObj = (JObject)JsonConvert.DeserializeObject(result, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccessOne(jsonObj))
                    {
                        bSuccess = true;
                        if (jsonObj["model"] != null && !string.IsNullOrWhiteSpace(jsonObj["model"].ToString()))
                        {
                            // Selection state is kept across the replacement as in
                            // RefundDisAgreeOrder.
                            bool isSelected = orderMaster.IsSelected;
                            orderMaster = JsonConvert.DeserializeObject<t_takeout_order_master_ModelDto>(jsonObj["model"].ToString(), ClientSynBusiness.JsonSeriSetting);
                            orderMaster.IsSelected = isSelected;
                            Log4NetService.NotesToFile("确认取消订单:" + orderMaster.sort + ",第" + orderMaster.orderview + "号,状态:" + orderMaster.orderstatus + orderMaster.orderstatusText);
                        }
                    }
                    else
                    {
                        d = jsonObj["message"].ToString();
                    }
                }
            }
            catch (Exception Ex)
            {
                d = Ex.Message;
                Log4NetService.NotesToFile("确认退款失败:" + Ex.ToString());
            }
            return new Models.ClientModels.BusunessResult(bSuccess, d, orderMaster);
        }

        /// <summary>
        /// 自动更新已取消订单
        /// </summary>
        /// <param name="obj">{"model":cispModel/{"code":0,"" }}</param>
        public void UpdateCancel(JObject obj)
        {
            if (obj != null)
            {
                Log4NetService.NotesToFile("自动更新已取消订单:" + obj.ToString());
            }
            string cancelmodel = "";
            // A missing or blank model ends the handler without touching any order.
            if (obj["model"] != null && !string.IsNullOrWhiteSpace(obj["model"].ToString()))
            {
                cancelmodel = obj["model"].ToString();
            }
            if (string.IsNullOrWhiteSpace(cancelmodel))
            {
                return;
            }
            t_takeout_order_master_ModelDto order = JsonConvert.DeserializeObject<t_takeout_order_master_ModelDto>(cancelmodel, ClientSynBusiness.JsonSeriSetting);
            // An order without an orderid cannot be matched and is ignored.
            if (order != null && !string.IsNullOrWhiteSpace(order.orderid))
            {
                // Orders are matched on orderid here, while ReturnBill matches on orderview.
                t_takeout_order_master_ModelDto itemModel = takeOutOrderList.FirstOrDefault(p => p.orderid == order.orderid);
                if (itemModel != null)
                {
                    // Only status, refund time and cancel time are copied, and the listed object
                    // is changed in place rather than replaced, so its other fields stay as they
                    // were.
                    itemModel.orderstatus = order.orderstatus;
                    itemModel.orderapprefundtime = order.orderapprefundtime;
                    itemModel.ordercanceltime = order.ordercanceltime;
                    //退货网上单
                    if (order.takeout != 5)
                    {
                        // A negative result from AddSaveReturnBill is logged with the order's sort
                        // and view numbers so the refund can be handled by hand.
                        if (AddSaveReturnBill(order) < 0)
                        {
                            Log4NetService.NotesToFile("存储退货失败:" + order.sort + ",第" + order.orderview + "号,已经退款,请打印!");
                            return;
                        }
                    }
                }
                else
                {
                    Log4NetService.NotesToFile("自动更新取消订单失败:找不到匹配订单流水:" + order.orderview + ",请按退款订单处理!");
                    try
                    {
                        Thread thread = new Thread(() =>
                        {
                            PrintOrder(order);
                        });
                        thread.SetApartmentState(ApartmentState.STA); //重点
                        thread.IsBackground = true;
                        thread.Start();
                    }
                    catch (Exception Ex)
                    {
                        Log4NetService.NotesToFile("启动打印线程失败:" + Ex.Message);
                    }
                }
            }
        }

        /// <summary>
        /// 自动完成退款
        /// </summary>
        /// <param name="obj">{"model":cispModel/{"code":0,"" }}</param>
        public void ReturnBill(JObject obj)
        {
            if (obj != null)
            {
                Log4NetService.NotesToFile("自动更新退款单:" + obj.ToString());
            }
            string cancelmodel = "";
            if (obj["model"] != null && !string.IsNullOrWhiteSpace(obj["model"].ToString()))
            {
                cancelmodel = obj["model"].ToString();
            }
            if (string.IsNullOrWhiteSpace(cancelmodel))
            {
                return;
            }
            t_takeout_order_master_ModelDto order = JsonConvert.DeserializeObject<t_takeout_order_master_ModelDto>(cancelmodel, ClientSynBusiness.JsonSeriSetting);
            // A model that deserializes to null is logged and dropped.
            if (order == null)
            {
                Log4NetService.NotesToFile("退款单:配送单反序列化失败");
                return;
            }
            // Matched on orderview, the same key the bill lookups below use.
            t_takeout_order_master_ModelDto itemModel = takeOutOrderList.FirstOrDefault(p => p.orderview == order.orderview);
            if (itemModel != null)
            {
                // A matched order is set to status 12 before the bill checks, so the list changes
                // even when no refund bill is saved afterwards.
                itemModel.orderstatus = 12;
            }
            // billtype follows takeout: takeout 1 gives 6, takeout 2 gives 5, and any other value
            // leaves 0, which both lookups then use as is.
            int billtype = 0;
            if (order.takeout == 1)
            {
                billtype = 6;
            }
            else if (order.takeout == 2)
            {
                billtype = 5;
            }
            // Checking for an existing refund bill first keeps a repeated notice from saving the
            // same refund twice; a second notice for the same view number finds a count of 1 and
            // stops here.
            if (getReturnBillCount(order.orderview, billtype) > 0)
            {
                Log4NetService.NotesToFile("退款单:第" + order.sort + "号" + order.orderview + "退款单已经存在,取消操作!");
                return;
            }
            // A refund is only recorded against an existing local bill of the same type; a count
            // of zero or less ends the method.
            if (getLocalBillCount(order.orderview, billtype) <= 0)
            {
                Log4NetService.NotesToFile("退款单:第" + order.sort + "号" + order.orderview + "配送单不存在,取消操作!");
                return;
            }
            // Whether the save succeeds or fails, the method only logs the outcome, with the
            // failure text asking for manual handling.
            if (SaveReturnBill(order))
            {
                Log4NetService.NotesToFile("退款单:第" + order.sort + "号" + order.orderview + "退款单保存成功。");
                PayBusiness payment = new PayBusiness();
            }
            else
            {
                Log4NetService.NotesToFile("退款单:第" + order.sort + "号" + order.orderview + "退款单保存失败,请手动操作!");
            }
        }

        /// <summary>
        /// 手动操作退款
        /// </summary>
        /// <param name="order"></param>
        public void ReturnBill(t_takeout_order_master_ModelDto order)
        {
            // Manual counterpart of the JObject overload: same bill type mapping and the same two
            // checks, but no listed order's status is changed.
            if (order == null)
            {
                return;
            }
            t_takeout_order_master_ModelDto itemModel = takeOutOrderList.FirstOrDefault(p => p.orderview == order.orderview);
            int billtype = 0;
            if (order.takeout == 1)
            {
                billtype = 6;
            }
            else if (order.takeout == 2)
            {
                billtype = 5;
            }
            if (getReturnBillCount(order.orderview, billtype) > 0)
            {
                Log4NetService.NotesToFile("退款单:第" + order.sort + "号" + order.orderview + "退款单已经存在,取消操作!");
                return;
            }
            if (getLocalBillCount(order.orderview, billtype) <= 0)
            {
                Log4NetService.NotesToFile("退款单:第" + order.sort + "号" + order.orderview + "配送单不存在,取消操作!");
                return;
            }
            if (SaveReturnBill(order))
            {
                Log4NetService.NotesToFile("退款单:第" + order.sort + "号" + order.orderview + "退款单保存成功。");
                PayBusiness payment = new PayBusiness();
            }
            else
            {
                Log4NetService.NotesToFile("退款单:第" + order.sort + "号" + order.orderview + "退款单保存失败,请手动操作!");
            }
        }

        /// <summary>
        /// 获取退款单数量
        /// </summary>
        public int getReturnBillCount(string billno, int billtype)
        {
            // Single quotes are doubled before the number is formatted into the SQL text, so A'1
            // becomes A''1; a null number stays null and string.Format renders it as empty.
            string safeBillno = billno == null ? null : billno.Replace("'", "''");
            // The count query (the one getLocalBillCount runs) is filled with the store id from
            // CommBusiness.GetSID, the bill number and the bill type, and the first value of the
            // result is read as the count.
            object v = DbHelper.ExecuteScalar(string.Format("select count(1) from t_sale_master where sid ={0} and cast(mallbillid as char(32))='{1}' and billtype ={2}", CommBusiness.GetSID(), safeBillno, billtype));
            if (v != null)
            {
                return Convert.ToInt32(v);
            }
            // A null scalar counts as zero, which ReturnBill reads as no refund bill yet.
            return 0;
        }

        /// <summary>
        /// 保存退货信息
        /// </summary>
        /// <param name="orderMaster"></param>
        /// <returns></returns>
        public bool SaveReturnBill(t_takeout_order_master_ModelDto orderMaster)
        {
            Log4NetService.NotesToFile("新增退菜:第" + orderMaster.sort + "号" + orderMaster.orderview + ",开始存储" +
                JsonConvert.SerializeObject(orderMaster));
            // The master is built first because the detail, payway, flow and cook builders all
            // take it or its payment and saleid as input.
            t_sale_master master = getTakeOutReturnBill(orderMaster);
            List<t_sale_detail> detailList = getTakeOutReturnDetails(orderMaster, master);
            List<t_sale_payway> paywaylist = getTakeOutReturnPayway(orderMaster, master.payment, master.saleid);
            t_takeout_flow tflow = NewTakeOutFlowInfo(orderMaster, master);
            // The flow amount is negated so the refund is stored as money going out; for example
            // rramt 25.5 becomes -25.5.
            tflow.rramt = -tflow.rramt;
            List<t_sale_cook> saleCookList = GetSaleCook(orderMaster, detailList);
            // All parts go to saleMasterBusiness.SaveOrder in one call with 0 as the last argument, and
            // its bool is this method's result.
            return saleMasterBusiness.SaveOrder(master, detailList, paywaylist, tflow, saleCookList, 0);
        }

        /// <summary>
        /// 自动更新催单
        /// </summary>
        /// <param name="obj">{"model":cispModel/{"code":0,"" }}</param>
        public void UpdateReminderOrder(JObject obj)
        {
            if (obj != null)
            {
                Log4NetService.NotesToFile("自动更新催单:" + obj.ToString());
            }
            string cancelmodel = "";
            if (obj["model"] != null && !string.IsNullOrWhiteSpace(obj["model"].ToString()))
            {
                cancelmodel = obj["model"].ToString();
            }
            if (string.IsNullOrWhiteSpace(cancelmodel))
            {
                return;
            }
            t_takeout_order_master_ModelDto order = JsonConvert.DeserializeObject<t_takeout_order_master_ModelDto>(cancelmodel, ClientSynBusiness.JsonSeriSetting);
            // The sound is picked from takeout before any lookup, so it plays even for an order
            // missing from takeOutOrderList; takeout values other than 1 and 2 play nothing.
            if (order != null && order.takeout == 1)
            {
                PlayVoice.PlayWavFile(PlayVoice.CalleNoBillStatus.ELMReminderOrder);
            }
            else if (order != null && order.takeout == 2)
            {
                PlayVoice.PlayWavFile(PlayVoice.CalleNoBillStatus.MTReminderOrder);
            }
            // As in UpdateCancel, the listed order is found by orderid, and an order without one
            // is skipped.
            if (order != null && !string.IsNullOrWhiteSpace(order.orderid))
            {
                t_takeout_order_master_ModelDto itemModel = takeOutOrderList.FirstOrDefault(p => p.orderid == order.orderid);
                if (itemModel != null)
                {
                    // remindid is stored so a later ReplyReminderOrder call on this order can send
                    // it as remindId.
                    itemModel.orderstatus = order.orderstatus;
                    itemModel.orderhurrytime = order.orderhurrytime;
                    itemModel.remindid = order.remindid;
                }
                else
                {
                    Log4NetService.NotesToFile("自动更新催单失败:找不到匹配订单流水:" + order.sort + ",第" + order.orderview + "号,请联系客服介入处理!");
                    try
                    {
                        Thread thread = new Thread(() =>
                        {
                            ReminderOrderReplay(order);
                        });
                        thread.SetApartmentState(ApartmentState.STA); //重点
                        thread.IsBackground = true;
                        thread.Start();
                    }
                    catch (Exception Ex)
                    {
                        Log4NetService.NotesToFile("启动打印线程失败:" + Ex.Message);
                    }
                }
            }
        }

        /// <summary>
        /// Prints the order's take-out ticket from the sale built out of it, as the take-out
        /// screen's reprint does: billtype 5 with template 16, billtype 6 with template 17; an
        /// order with no payway (paytype 1) prints nothing.
        /// </summary>
        public void PrintOrder(t_takeout_order_master_ModelDto orderMaster)
        {
            try
            {
                var saleMaster = GetSaleMaster(orderMaster);
                var details = GetSaleDetailList(orderMaster, saleMaster).Select(d => DtoMapper.Convert<t_sale_detail, t_sale_detail_tmpDto>(d)).ToList();
                var payways = GetSalePaywayList(orderMaster, saleMaster.payment, saleMaster.saleid).Select(p => DtoMapper.Convert<t_sale_payway, t_sale_paywayDto>(p)).ToList();
                details.ForEach(d => d.printflag = 1);
                var tmp = DtoMapper.Convert<t_sale_master, t_sale_master_tmpDto>(saleMaster);
                tmp.psprice = orderMaster.deliverfee;
                tmp.bagamt = orderMaster.packageamt;
                tmp.customername = orderMaster.customer;
                tmp.tel = orderMaster.phonelist;
                tmp.address = orderMaster.address;
                tmp.takecode = orderMaster.sort.ToString();
                tmp.takeoutfavour = orderMaster.takeoutfavour;
                tmp.shopfavour = orderMaster.shopfavour;
                if (payways.Count == 0)
                {
                    Log4NetService.NotesToFile("外卖订单，打印工序单实体转换转换出错-【payway获取的资料为空】");
                    return;
                }
                Log4NetService.NotesToFile("外卖订单，新外卖打印流程开始");
                var prnTick = PrnModelBusiness.PrintAllTicketInfo(new Models.PrintModels.PrnSendModel(), saleMaster.billtype == 5 ? 16 : 17, null, null, new object[] { tmp, details, payways }, 0);
                if (!prnTick.Success)
                {
                    Log4NetService.NotesToFile("外卖订单，打印工序单出现异常情况---" + prnTick.Message);
                }
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("外卖订单打印出错-" + ex.Message);
            }
        }
    }
}
