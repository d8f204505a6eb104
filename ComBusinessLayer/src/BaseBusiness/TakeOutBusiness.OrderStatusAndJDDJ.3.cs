/*
 * Handles takeout orders in two ways: it applies status-change and refund pushes, which arrive as
 * JObject payloads, to in-memory order collections, and it calls a remote takeout service to get a
 * real mobile number, a page of finished orders, a signing URL, or to start delivery. Each remote
 * call serializes its parameters into one JSON string, sends it as the form field "json" to
 * Constants.TakeOutURI plus an endpoint constant through HttpUtils.request, checks the reply with
 * ClientSynBusiness.isSuccessOne, and wraps the outcome in a BusunessResult. The two database
 * reads build SQL scoped to the current SID from CommBusiness. The push handlers work on
 * X9bioypMEVa and jo0ioZ7WMPQ, which other parts of the class also use. GetJDDJFlag caches its
 * value in UZ6iojWe4Df.
 */
using Models.ClientModels;
using Models.DBModels;
using Models.DtoModels;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SeviceLayer;
using SeviceLayer.DbService;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using ComBusinessLayer.IWebApiBusiness;
using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer.WebApiBusiness;
using AutoMapper;
using System.Web;
using System.Web.UI;

namespace ComBusinessLayer.BaseBusiness
{
    public partial class TakeOutBusiness : ITakeOutBusiness
    {
        /// <summary>
        /// Applies a pushed status change to an order already held in X9bioypMEVa. The order JSON
        /// sits in the payload's "data" member, and an order with no match is only logged, never
        /// added.
        /// </summary>
        public void UpdateOrderStatus(JObject obj)
        {
            if (obj != null)
            {
                Log4NetService.NotesToFile("订单状态变更：" + obj.ToString());
            }

            // The empty default survives when "data" is missing or blank, and the method then
            // returns before deserializing anything.
            String orderJsonStr = "";
            if (obj["data"] != null && !String.IsNullOrWhiteSpace(obj["data"].ToString()))
            {
                orderJsonStr = obj["data"].ToString();
            }

            if (String.IsNullOrWhiteSpace(orderJsonStr))
            {
                return;
            }

            // Uses the shared ClientSynBusiness.JsonSeriSetting so field handling matches the
            // other takeout JSON read in this class.
            t_takeout_order_master_ModelDto orderMaster = JsonConvert.DeserializeObject<t_takeout_order_master_ModelDto>(orderJsonStr, ClientSynBusiness.JsonSeriSetting);

            // A pushed order without an orderid is ignored completely, including the voice prompt
            // below.
            if (orderMaster != null && !String.IsNullOrWhiteSpace(orderMaster.orderid))
            {
                // Status 5 plays a refund prompt chosen by takeout: 1 plays ELMRefundOrder, 2
                // plays MTRefundOrder, and any other value plays nothing.
                if (orderMaster.orderstatus == 5)
                {

                    if (orderMaster.takeout == 1)
                    {
                        PlayVoice.PlayWavFile(PlayVoice.CalleNoBillStatus.ELMRefundOrder);
                    }
                    else if (orderMaster.takeout == 2)
                    {
                        PlayVoice.PlayWavFile(PlayVoice.CalleNoBillStatus.MTRefundOrder);
                    }

                }

                // A match needs both shopid and orderid to agree, so the same orderid under
                // another shop is not touched. Only the first match is updated.
                t_takeout_order_master_ModelDto returnOrderMaster = X9bioypMEVa.FirstOrDefault(x => x.shopid == orderMaster.shopid && x.orderid == orderMaster.orderid);
                if (returnOrderMaster != null)
                {
                    // Copies only the status and five timestamps; every other field of the held
                    // order keeps its value. The held object is changed in place, so anything
                    // reading that list item sees the new values.
                    returnOrderMaster.orderstatus = orderMaster.orderstatus;
                    returnOrderMaster.orderconfirmtime = orderMaster.orderconfirmtime;
                    returnOrderMaster.ordercanceltime = orderMaster.ordercanceltime;
                    returnOrderMaster.orderapprefundtime = orderMaster.orderapprefundtime;
                    returnOrderMaster.orderhurrytime = orderMaster.orderhurrytime;
                    returnOrderMaster.orderrefundtime = orderMaster.orderrefundtime;
                }
                else
                {
                    // When no order matches, sort and orderview are logged so the missed status
                    // change can be traced.
                    Log4NetService.NotesToFile("订单状态变更失败：未找到订单号:" + orderMaster.sort + "     " + orderMaster.orderview + "  ,该变更结果可能落下。");
                    try
                    {
                        Thread t = new Thread(delegate ()
                        {

                        });
                        t.SetApartmentState(ApartmentState.STA);
                        t.IsBackground = true;
                    }
                    catch (Exception e)
                    {
                        // A failure while creating or setting up the thread is logged and
                        // swallowed, so the push handler still returns normally.
                        Log4NetService.NotesToFile("订单状态变更线程创建失败：" + e.Message);
                    }
                }
            }
        }



        /// <summary>
        /// Builds a new flow record: spid, sid and saleid come from the local sale, and billno
        /// (from orderview), takeouttype, the customer contact fields, rramt and the times come
        /// from the takeout order. Nothing is saved here.
        /// </summary>
        private t_takeout_flow_ModelDto GenerateTakeoutFlow(t_takeout_order_master_ModelDto orderMaster, t_sale_masterDto t_Sale_Master)
        {
            return new t_takeout_flow_ModelDto()
            {
                spid = t_Sale_Master.spid,
                sid = t_Sale_Master.sid,
                saleid = t_Sale_Master.saleid,
                billno = orderMaster.orderview,
                billdate = orderMaster.ordercreatetime,
                takeouttype = orderMaster.takeout,
                name = orderMaster.customer,
                mobile = orderMaster.phonelist,
                address = orderMaster.address,
                rramt = orderMaster.rramt,
                createtime = orderMaster.createtime,
                updatetime = orderMaster.updatetime

            };
        }

        public List<T> GetSaleTakeOutListBysaleid<T>(string saleid)
        {
            // Limits rows to the current SPID and SID and to sales whose takeout is not 0, and
            // adds PaymentTypeName by looking up paytype in t_bi_paymenttype. Single quotes in
            // saleid are doubled, so a'b is sent as a''b.
            return DbHelper.ExecuteList<T>("SELECT s.*,PaymentTypeName=(select PaymentTypeName from t_bi_paymenttype where PaymentTypeCode=s.paytype) from t_sale_master s where s.spid=" + CommBusiness.GetSPID() + "  and s.sid=" + CommBusiness.GetSID() + " and s.saleid= '" + Convert.ToString(saleid).Replace("'", "''") + "' and s.takeout<>0");
        }

        /// <summary>
        /// Asks the service for the order's real mobile number, naming the order by takeout, id,
        /// outorderid and shopid. The company code comes from GetSID and GetPWD goes in as "spid".
        /// The reply's data string is the result payload, and it stays empty on failure or when
        /// data is blank.
        /// </summary>
        public BusunessResult GetRealMobile(t_takeout_order_master_ModelDto orderMaster)
        {
            bool isSuccess = false;
            string Message = "";
            string refundReason = "";
            try
            {

                String post_data = JsonConvert.SerializeObject(
                    new Dictionary<string, object>
                    {
                        {"takeout", orderMaster.takeout},
                        {"companycode", GetSID()},
                        {"spid", GetPWD()},
                        {"id", orderMaster.id},
                        {"outorderid", orderMaster.orderid},
                        {"shopid",orderMaster.shopid}
                    });
                // The service expects a single form field "json" holding the whole parameter set.
                // The key and value arrays come from the same one-entry dictionary, so they stay
                // paired.
                Dictionary<string, string> paramMap = new Dictionary<string, string>
                            {
                                { "json",post_data}
                            };
                string[] key = paramMap.Keys.ToArray();
                string[] value = paramMap.Values.ToArray();
                string url = Constants.TakeOutURI + Constants.GetSmsSendMobile;
                Log4NetService.NotesToFile("正在发起真实号码查询");
                String postResultStr = HttpUtils.request(url, key, value, 100);
                Log4NetService.NotesToFile("正在发起真实号码查询，返回结果:" + postResultStr);
                // A blank reply leaves isSuccess false and Message empty, so the caller sees a
                // failure with no text.
                if (!String.IsNullOrWhiteSpace(postResultStr))
                {
                    JObject res = (JObject)JsonConvert.DeserializeObject(postResultStr, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccessOne(res))
                    {
                        isSuccess = true;
                        if (res["data"] != null && !String.IsNullOrWhiteSpace(res["data"].ToString()))
                        {
                            refundReason = res["data"].ToString();
                        }
                    }
                    else
                    {
                        // When isSuccessOne rejects the reply, the server's "message" becomes the
                        // result message.
                        Message = res["message"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception from the request or from parsing becomes the message and is logged
                // in full. A result is still returned instead of throwing.
                Message = ex.Message;
                Log4NetService.NotesToFile("发送短信失败：" + ex.ToString());
            }
            return new BusunessResult(isSuccess, Message, (object)refundReason);
        }


        /// <summary>
        /// Fetches one page of finished orders. Sending takeout 0 does not pick a single takeout
        /// value. The dates are sent as yyyyMMdd, so the time of day of startDate and endDate is
        /// dropped and only the calendar day reaches the service.
        /// </summary>
        public BusunessResult QueryFinishOrder(DateTime startDate, DateTime endDate, int currentPage, int pageSize)
        {
            bool isSuccess = false;
            string Message = "";

            int TakeOutTotalCount = 0;
            List<t_takeout_order_master_ModelDto> orderMasterList = new List<t_takeout_order_master_ModelDto>();
            try
            {

                // currentPage and pageSize are sent as strings, under the keys "currentPage" and
                // "pagesize".
                String post_data = JsonConvert.SerializeObject(
                    new Dictionary<string, object>
                    {
                        {"takeout",0},
                        {"companycode", GetSID()},
                        {"spid", GetPWD()},
                        {"currentPage", currentPage.ToString()},
                        {"pagesize", pageSize.ToString()},
                        {"startdate",startDate.ToString("yyyyMMdd")},
                        {"enddate",endDate.ToString("yyyyMMdd")}
                    });
                Dictionary<string, string> paramMap = new Dictionary<string, string>
                            {
                                { "json",post_data}
                            };
                string[] key = paramMap.Keys.ToArray();
                string[] value = paramMap.Values.ToArray();
                string url = Constants.TakeOutURI + Constants.GetFinishOrderList;
                Log4NetService.NotesToFile("正在发起已完成订单查询");
                String postResultStr = HttpUtils.request(url, key, value, 100);
                Log4NetService.NotesToFile("正在发起已完成订单查询，返回结果:" + postResultStr);
                if (!String.IsNullOrWhiteSpace(postResultStr))
                {
                    JObject res = (JObject)JsonConvert.DeserializeObject(postResultStr, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccessOne(res))
                    {
                        // The cast needs "data" to be a JSON object. Any other token type throws
                        // here and ends in the catch with isSuccess still false.
                        JObject currentObj = (JObject)res["data"];
                        if (currentObj != null)
                        {
                            isSuccess = true;
                            // "list" holds this page's orders, while "count" is a separate total.
                            // When either is absent the defaults (0 and an empty list) stay.
                            if (currentObj["list"] != null && !String.IsNullOrWhiteSpace(currentObj["list"].ToString()))
                            {
                                orderMasterList = JsonConvert.DeserializeObject<List<t_takeout_order_master_ModelDto>>(currentObj["list"].ToString(), ClientSynBusiness.JsonSeriSetting);
                            }
                            if (currentObj["count"] != null && !String.IsNullOrWhiteSpace(currentObj["count"].ToString()))
                            {
                                TakeOutTotalCount = Convert.ToInt32(currentObj["count"].ToString());
                            }
                        }
                    }
                    else
                    {
                        Message = res["message"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                Message = ex.Message;
            }

            // The payload is always a two-element array: the total count at index 0 and the order
            // list at index 1, including on failure.
            return new BusunessResult(isSuccess, Message, new object[] { TakeOutTotalCount, orderMasterList });
        }

        public t_sale_master getTakeOutLocalBill(string billno)
        {
            // Reads only spid, sid, saleid and billno for the bill number within the current SID.
            // A null billno is searched as an empty string, and quotes are doubled before they go
            // into the SQL.
            return DbHelper.ExecuteObject<t_sale_master>(string.Format("SELECT spid,sid,saleid,billno FROM [dbo].[t_sale_master] where sid={0} and billno='{1}'", CommBusiness.GetSID(), (billno ?? "").Replace("'", "''")));
        }

        /// <summary>
        /// 更新退款单信息
        /// </summary>
        /// <param name="obj"></param>
        public void UpdateReturnOK(JObject obj)
        {
            if (obj != null)
            {
                Log4NetService.NotesToFile("退款订单推送：" + obj.ToString());
            }

            String orderJsonStr = "";
            if (obj["data"] != null && !String.IsNullOrWhiteSpace(obj["data"].ToString()))
            {
                orderJsonStr = obj["data"].ToString();
            }

            if (String.IsNullOrWhiteSpace(orderJsonStr))
            {
                return;
            }

            // A refund push carries a full order model in "data", which is passed to
            // AddSaveReturnBill for storage in memory.
            t_takeout_order_master_ModelDto returnOrderMaster = JsonConvert.DeserializeObject<t_takeout_order_master_ModelDto>(orderJsonStr, ClientSynBusiness.JsonSeriSetting);
            if (returnOrderMaster == null)
            {
                // A "data" value that deserializes to null is logged and skipped without storing
                // anything.
                Log4NetService.NotesToFile("退款订单失败：" + "退款单数据为空，入库跳过。");
                return;
            }
            if (AddSaveReturnBill(returnOrderMaster) < 0)
            {
                Log4NetService.NotesToFile("退款订单入库失败，退款单号:" + returnOrderMaster.sort + "     " + returnOrderMaster.orderview + "  ,该变更结果可能落下。");
            }
        }

        /// <summary>
        /// Adds the refund order to jo0ioZ7WMPQ unless an entry with the same orderview is already
        /// there. It returns 1 when added and 0 for a duplicate, so a second push for one orderview
        /// leaves the list unchanged. The comparison uses only orderview, not shop.
        /// </summary>
        public int AddSaveReturnBill(t_takeout_order_master_ModelDto order)
        {
            if (jo0ioZ7WMPQ.FirstOrDefault(m => m.orderview == order.orderview) == null)
            {
                jo0ioZ7WMPQ.Add(order);
                return 1;
            }
            else
            {
                return 0;
            }
        }

        public string GetJDDJFlag()
        {
            // The parameter store is consulted only while the cached value is blank. The lookup
            // goes through EaViolyrGIW.GetParameter with the current SID and
            // Constants.TakeOutJDDJFlag.
            if (String.IsNullOrWhiteSpace(UZ6iojWe4Df))
            {
                t_bi_parameter paramObj = EaViolyrGIW.GetParameter(CommBusiness.GetSID(), Constants.TakeOutJDDJFlag, "");
                if (paramObj != null)
                {
                    UZ6iojWe4Df = paramObj.value;
                }
            }

            // A missing or blank parameter falls back to "JD". That default is written into the
            // cache, so later calls return "JD" without querying again.
            UZ6iojWe4Df = string.IsNullOrWhiteSpace(UZ6iojWe4Df) ? "JD" : UZ6iojWe4Df;
            return UZ6iojWe4Df;
        }

        public string GetJDDJTokenFlag()
        {
            // Returns the JDDJTokenFlag field as it stands, with no lookup or default.
            return JDDJTokenFlag;
        }
        /// <summary>
        /// Requests a signing URL using only takeout 0 and the company credentials. isSuccess
        /// follows the server reply alone, so it is true even when the URL is missing or is not
        /// opened.
        /// </summary>
        public BusunessResult JDDJSign()
        {
            bool isSuccess = false;
            string Message = "";
            try
            {

                String post_data = JsonConvert.SerializeObject(
                    new Dictionary<string, object>
                    {
                        {"takeout", 0 },
                        {"companycode", GetSID()},
                        {"spid", GetPWD()},
                    });
                Dictionary<string, string> paramMap = new Dictionary<string, string>
                            {
                                { "json",post_data}
                            };
                string[] key = paramMap.Keys.ToArray();
                string[] value = paramMap.Values.ToArray();
                string url = Constants.TakeOutURI + Constants.GetJDDJSign;
                Log4NetService.NotesToFile("正在发起京东到家签名请求");
                String postResultStr = HttpUtils.request(url, key, value, 100);
                Log4NetService.NotesToFile("正在发起京东到家签名请求，返回结果:" + postResultStr);
                if (!String.IsNullOrWhiteSpace(postResultStr))
                {
                    JObject res = (JObject)JsonConvert.DeserializeObject(postResultStr, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccessOne(res))
                    {
                        isSuccess = true;
                        if (res["data"] != null && !String.IsNullOrWhiteSpace(res["data"].ToString()))
                        {
                            string signUrl = res["data"].ToString().Trim();
                            Uri signUri;
                            // Only an absolute http or https URI is opened with Process.Start,
                            // which hands it to the system's default handler. Any other string is
                            // logged and not opened.
                            if (Uri.TryCreate(signUrl, UriKind.Absolute, out signUri)
                                && (signUri.Scheme == Uri.UriSchemeHttp || signUri.Scheme == Uri.UriSchemeHttps))
                            {
                                Process.Start(signUri.AbsoluteUri);
                            }
                            else
                            {
                                Log4NetService.NotesToFile("京东到家签名地址无效:" + signUrl);
                            }
                        }
                    }
                    else
                    {
                        Message = res["message"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                Message = ex.Message;
                Log4NetService.NotesToFile("京东到家签名请求异常，异常信息:" + ex.ToString());
            }
            return new BusunessResult(isSuccess, Message);
        }
        public t_bi_productDto GetTakeOutProduct(t_takeout_order_master_ModelDto orderMaster, t_takeout_order_detail_Model orderDetail)
        {
            // The product is found only by the detail's code, looked up as a barcode through
            // f1YioC3KZ2g.
            return f1YioC3KZ2g.QueryProductByBarcode(orderDetail.code);
        }

        /// <summary>
        /// Starts delivery for the order. If the reply succeeds and carries data, the returned
        /// order becomes the payload; otherwise the order that was passed in is returned. Only the
        /// local variable is reassigned, and the caller's object is never changed.
        /// </summary>
        public BusunessResult DeliverOrder(t_takeout_order_master_ModelDto orderMaster)
        {
            bool isSuccess = false;
            string Message = "";
            try
            {

                String post_data = JsonConvert.SerializeObject(
                    new Dictionary<string, object>
                    {
                        {"takeout", orderMaster.takeout},
                        {"companycode", GetSID()},
                        {"spid", GetPWD()},
                        {"id", orderMaster.id},
                        {"outorderid", orderMaster.orderid},
                        {"shopid",orderMaster.shopid}
                    });
                Dictionary<string, string> paramMap = new Dictionary<string, string>
                            {
                                { "json",post_data}
                            };
                string[] key = paramMap.Keys.ToArray();
                string[] value = paramMap.Values.ToArray();
                string url = Constants.TakeOutURI + Constants.DeliverOrder;
                Log4NetService.NotesToFile("正在发起配送外卖");
                String postResultStr = HttpUtils.request(url, key, value, 100);
                Log4NetService.NotesToFile("正在发起配送外卖，返回结果:" + postResultStr);
                if (!String.IsNullOrWhiteSpace(postResultStr))
                {
                    JObject res = (JObject)JsonConvert.DeserializeObject(postResultStr, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccessOne(res))
                    {
                        isSuccess = true;
                        if (res["data"] != null && !String.IsNullOrWhiteSpace(res["data"].ToString()))
                        {
                            // IsSelected is kept from the passed order, so the replacement keeps
                            // the caller's selection state instead of whatever the server JSON
                            // gives.
                            bool isSelected = orderMaster.IsSelected;
                            orderMaster = JsonConvert.DeserializeObject<t_takeout_order_master_ModelDto>(res["data"].ToString(), ClientSynBusiness.JsonSeriSetting);
                            orderMaster.IsSelected = isSelected;
                            Log4NetService.NotesToFile("外卖订单：" + orderMaster.orderview + "  ,状态：  " + orderMaster.orderstatus + orderMaster.orderstatusText + "  ,配送开始.");
                        }

                    }
                    else
                    {
                        Message = res["message"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                Message = ex.Message;
                Log4NetService.NotesToFile("配送外卖失败：" + ex.ToString());
            }
            return new BusunessResult(isSuccess, Message, (object)orderMaster);
        }
    }
}
