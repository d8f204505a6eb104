/*
 * Handles food-delivery orders for the point-of-sale. Pushed status messages update a matching
 * order already held in lm3j5b87XqS and play a refund sound, and pushed refunds are added to
 * Dqsj5yYkHgC once per orderid. The server calls (real phone number, finished orders, store
 * sign-in, merchant delivery) all follow one pattern: serialize a JSON body carrying the shop's
 * SID and password, send it as the single form field "bizData" to a path under
 * Constants.TakeOutURI, then read either "bizData" or "returnMsg" from the reply and wrap the
 * outcome in a BusunessResult. The local bill and sale lookups build SQL text and double single
 * quotes in the caller's value before it goes in.
 */
using AutoMapper;
using Models.ClientModels;
using Models.DBModels;
using Models.DtoModels;
using Models.ModelEnums;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SeviceLayer;
using SeviceLayer.DbService;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer.IWebApiBusiness;
using ComBusinessLayer.WebApiBusiness;
using System.Diagnostics;
using System.Windows.Threading;
using ComBusinessLayer.WSClient;

namespace ComBusinessLayer.BaseBusiness
{
    public partial class TakeOutBusiness : ITakeOutBusiness
    {
        #region Print
        public void PrintOrder(t_takeout_order_master_ModelDto orderMaster)
        {
        }
        #endregion

        #region 推送订单

        /// <summary>
        /// Takes the JSON string in "MessageModels", reads it as an order, and applies it to the
        /// order in lm3j5b87XqS with the same orderid. Nothing happens when the message is blank or
        /// the order has no orderid.
        /// </summary>
        public void UpdateOrderStatus(JObject obj)
        {
            if (obj != null)
            {
                Log4NetService.NotesToFile("messageid===" + obj.ToString());
            }
            string bmStr = "";
            if (obj["MessageModels"] != null && !string.IsNullOrWhiteSpace(obj["MessageModels"].ToString()))
            {
                bmStr = obj["MessageModels"].ToString();
            }
            if (string.IsNullOrWhiteSpace(bmStr))
            {
                return;
            }
            t_takeout_order_master_ModelDto orderModel = JsonConvert.DeserializeObject<t_takeout_order_master_ModelDto>(bmStr, ClientSynBusiness.JsonSeriSetting);

            if (orderModel != null && !string.IsNullOrWhiteSpace(orderModel.orderid))
            {
                // Only a status of OrderStatus.退款申请 plays a sound, and only for the Eleme and MT
                // platforms; other platforms get no alert.
                if (orderModel.orderstatus == (int)OrderStatus.退款申请)
                {
                    if (orderModel.takeout == (int)SysEnumData.TakeOutFlow.Eleme)
                    {
                        PlayVoice.PlayWavFile(PlayVoice.CalleNoBillStatus.ELMRefundOrder);
                    }
                    else if (orderModel.takeout == (int)SysEnumData.TakeOutFlow.MT)
                    {
                        PlayVoice.PlayWavFile(PlayVoice.CalleNoBillStatus.MTRefundOrder);
                    }
                }

                // Orders are matched by orderid alone, so the first entry with that id is the one
                // updated.
                var modelOld = lm3j5b87XqS.FirstOrDefault(s => s.orderid == orderModel.orderid);
                if (modelOld != null)
                {
                    // Only the status and these five timestamps are copied onto the held order;
                    // every other field of the held order keeps its old value.
                    modelOld.orderstatus = orderModel.orderstatus;
                    modelOld.orderconfirmtime = orderModel.orderconfirmtime;
                    modelOld.ordercanceltime = orderModel.ordercanceltime;
                    modelOld.orderapprefundtime = orderModel.orderapprefundtime;
                    modelOld.orderhurrytime = orderModel.orderhurrytime;
                    modelOld.orderrefundtime = orderModel.orderrefundtime;
                }
                else
                {
                    // No held order has this orderid, so sort and orderview are written to the log
                    // to identify it.
                    Log4NetService.NotesToFile("sort:" + orderModel.sort.ToString() + "update fail;" + orderModel.orderview + "not found");
                    try
                    {
                        Thread thread = new Thread(() => UpdateUIOrderStatusNotFound(orderModel));
                        thread.SetApartmentState(ApartmentState.STA);
                        thread.IsBackground = true;
                        thread.Start();
                    }
                    catch(Exception ex)
                    {
                        Log4NetService.NotesToFile("更新状态出错：" + ex.Message);
                    }
                }
            }
        }
        #endregion

        #region 保存订单
        /// <summary>
        /// Builds a flow record. The ids (spid, sid, saleid) come from the sale master r, and the
        /// bill number, customer, phone list, address, amount and times come from the order a; the
        /// order's orderview becomes billno.
        /// </summary>
        private t_takeout_flow_ModelDto ConvertToT_takeout_flow(t_takeout_order_master_ModelDto a, t_sale_masterDto r)
        {
            return new t_takeout_flow_ModelDto()
            {
                spid = r.spid,
                sid = r.sid,
                saleid = r.saleid,
                billno = a.orderview,
                billdate = a.ordercreatetime,//下单时间
                takeouttype = a.takeout,
                name = a.customer,
                //联系电话
                mobile = a.phonelist,
                //配送地址
                address = a.address,
                rramt = a.rramt,
                createtime = a.createtime,
                updatetime = a.updatetime
            };
        }
        /// <summary>
        /// Doubles each single quote in saleid before it goes into the SQL text, so "a'b" becomes
        /// "a''b". A null saleid stays null because of the ?. operator.
        /// </summary>
        public List<T> GetSaleTakeOutListBysaleid<T>(string saleid)
        {
            return DbHelper.ExecuteList<T>(Constants.GetSaleTakeOutListSql(CommBusiness.GetSPID(), CommBusiness.GetSID(), saleid?.Replace("'", "''")));
        }
        #endregion

        #region 查询客户真实电话
        /// <summary>
        /// Asks the server for the customer's real phone number. flag is true whenever the server
        /// reports success, even if "bizData" is blank, in which case the returned mobile is an
        /// empty string.
        /// </summary>
        public BusunessResult GetRealMobile(t_takeout_order_master_ModelDto orderMaster)
        {
            bool flag = false;
            string FailText = "";
            string mobile = "";
            try
            {
                // The order is identified to the server by its platform (takeout), its master id,
                // its orderid and its shopid, and the shop signs in with its own SID and password.
                string model = JsonConvert.SerializeObject(new Dictionary<string, object>
                {
                    { "takeout",orderMaster.takeout},
                    { "shopsid",GetSID() },
                    { "shoppwd",GetPWD() },
                    {"masterid",orderMaster.id },
                    {  "orderid", orderMaster.orderid },
                    {  "shopid", orderMaster.shopid }
                });
                var dic = new Dictionary<string, string>()
                {
                    { "bizData",model },
                };
                // The names and values come from the same single-entry dictionary, so both arrays
                // have one element ("bizData") in matching positions.
                string[] paramName = dic.Keys.ToArray();
                string[] paramValue = dic.Values.ToArray();
                string url = Constants.TakeOutURI + "/takeOut/getRealMobile";
                Log4NetService.NotesToFile("url:");
                var result = HttpUtils.request(url, paramName, paramValue, 100);
                Log4NetService.NotesToFile("返回数据:" + result);
                if (!string.IsNullOrWhiteSpace(result))
                {
                    JObject obj = (JObject)JsonConvert.DeserializeObject(result, ClientSynBusiness.JsonSeriSetting);
                    bool IsSuccess = ClientSynBusiness.isSuccessOne(obj);
                    if (IsSuccess)
                    {
                        flag = true;

                        if (obj["bizData"] != null && !string.IsNullOrWhiteSpace(obj["bizData"].ToString()))
                        {
                            mobile = obj["bizData"].ToString();
                        }
                    }
                    else
                    {
                        // On a reported failure the server's "returnMsg" text becomes the failure
                        // text. A reply without it throws, and the catch below turns the exception
                        // message into the failure text.
                        FailText = obj["returnMsg"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                FailText = ex.Message;
                Log4NetService.NotesToFile("查询完整订单发生异常:" + ex.ToString());
            }
            // The result always carries a mobile string: empty unless a successful reply held one.
            return new BusunessResult(flag, FailText, mobile);
        }
        #endregion

        #region 查询已完结订单
        /// <summary>
        /// Fetches one page of finished orders between two times. The result data is an object
        /// array: index 0 holds the total count as an int and index 1 holds the list of orders.
        /// Both default to 0 and an empty list when the call fails.
        /// </summary>
        public BusunessResult QueryFinishOrder(DateTime startDate, DateTime endDate, int currentPage, int pageSize)
        {
            bool flag = false;
            string FailText = "";
            int totalCount = 0;
            List<t_takeout_order_master_ModelDto> data = new List<t_takeout_order_master_ModelDto>();
            try
            {
                string model = JsonConvert.SerializeObject(new Dictionary<string, object>
                {
                    {"takeout",0 },
                    { "shopsid",GetSID() },
                    { "shoppwd",GetPWD() },
                    {"currentPage",currentPage.ToString() },
                    {  "pageSize", pageSize.ToString() },
                    { "startdate",startDate.ToString("yyyy-MM-dd HH:mm:ss") },
                    { "enddate",endDate.ToString("yyyy-MM-dd HH:mm:ss") }
                });
                var dic = new Dictionary<string, string>()
                {
                    { "bizData",model },
                };
                string[] paramName = dic.Keys.ToArray();
                string[] paramValue = dic.Values.ToArray();
                string url = Constants.TakeOutURI + "/takeOut/getSomeOrderByTime";
                // The log copy is parsed separately from model and only that copy has its password
                // replaced with "***"; the body sent to the server keeps the real value.
                JObject logModel = JObject.Parse(model);
                logModel["shoppwd"] = "***";
                Log4NetService.NotesToFile("model:" + logModel.ToString(Formatting.None));
                var result = HttpUtils.request(url, paramName, paramValue, 100);
                Log4NetService.NotesToFile("返回数据:" + result);
                if (!string.IsNullOrWhiteSpace(result))
                {
                    JObject obj = (JObject)JsonConvert.DeserializeObject(result, ClientSynBusiness.JsonSeriSetting);
                    bool IsSuccess = ClientSynBusiness.isSuccessOne(obj);
                    if (IsSuccess)
                    {
                        // The cast throws if "bizData" is present but not a JSON object. The catch
                        // below then reports the exception message, and flag stays false.
                        JObject jjObj = (JObject)obj["bizData"];
                        if (jjObj != null)
                        {
                            // Success needs both a success flag and an object in "bizData".
                            // Missing "rows" or "total" still count as success, giving an empty
                            // list or a count of 0.
                            flag = true;
                            if (jjObj["rows"] != null && !string.IsNullOrWhiteSpace(jjObj["rows"].ToString()))
                            {
                                data = JsonConvert.DeserializeObject<List<t_takeout_order_master_ModelDto>>(jjObj["rows"].ToString(), ClientSynBusiness.JsonSeriSetting);
                            }
                            if (jjObj["total"] != null && !string.IsNullOrWhiteSpace(jjObj["total"].ToString()))
                            {
                                // "total" is parsed with Convert.ToInt32; a value that is not a
                                // whole number throws, and the catch reports it.
                                totalCount = Convert.ToInt32(jjObj["total"].ToString());
                            }
                        }

                    }
                    else
                    {
                        FailText = obj["returnMsg"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                FailText = ex.Message;
            }
            return new BusunessResult(flag, FailText, new object[] { totalCount, data });
        }

        /// <summary>
        /// Reads one local sale master by bill number for the current SID.
        /// Constants.GetTakeOutByBillSQL receives the SID as {0} and the bill number, with single
        /// quotes doubled, as {1}.
        /// </summary>
        public t_sale_master getTakeOutLocalBill(string billno)
        {
            return DbHelper.ExecuteObject<t_sale_master>(string.Format(Constants.GetTakeOutByBillSQL, CommBusiness.GetSID(), billno?.Replace("'", "''")));
        }
        #endregion

        #region 退货
        /// <summary>
        /// Takes the JSON string in "returnObj", reads it as a refund order and records it through
        /// AddSaveReturnBill. A blank string or an order that reads as null ends the call after at
        /// most a log line.
        /// </summary>
        public void UpdateReturnOK(JObject obj)
        {
            if (obj != null)
            {
                Log4NetService.NotesToFile("退货obj:" + obj.ToString());
            }
            string returnObj = "";
            if (obj["returnObj"] != null && !string.IsNullOrWhiteSpace(obj["returnObj"].ToString()))
            {
                returnObj = obj["returnObj"].ToString();
            }
            if (string.IsNullOrWhiteSpace(returnObj))
            {
                return;
            }
            t_takeout_order_master_ModelDto returnOrder = JsonConvert.DeserializeObject<t_takeout_order_master_ModelDto>(returnObj, ClientSynBusiness.JsonSeriSetting);
            if (returnOrder == null)
            {
                Log4NetService.NotesToFile("外卖退货接收结果失败");
                return;
            }
            if (AddSaveReturnBill(returnOrder) <= 0)
            {
                Log4NetService.NotesToFile("sort:" + returnOrder.sort.ToString() + "Refund order failed;" + returnOrder.orderview + "already exists Or Save data fail");
            }
        }

        /// <summary>
        /// Adds the order to Dqsj5yYkHgC unless an entry with the same orderid is already there. It
        /// returns 1 when the order was added and 0 for a duplicate, leaving the earlier entry
        /// unchanged.
        /// </summary>
        public int AddSaveReturnBill(t_takeout_order_master_ModelDto order)
        {
            var mOrder = Dqsj5yYkHgC.FirstOrDefault(q => q.orderid == order.orderid);
            if (mOrder == null)
            {
                Dqsj5yYkHgC.Add(order);
                return 1;
            }
            return 0;
        }
        #endregion

        #region 京东外卖
        /// <summary>
        /// The first call reads the TakeOutJDDJFlag parameter for the current SID. Every later call
        /// returns the value held in OnMj5dsZvXt without querying again.
        /// </summary>
        public string GetJDDJFlag()
        {
            if (string.IsNullOrWhiteSpace(OnMj5dsZvXt))
            {
                t_bi_parameter paramter = d8Gj5hsXirC.GetParameter(CommBusiness.GetSID(), Constants.TakeOutJDDJFlag, "");
                if (paramter != null)
                {
                    OnMj5dsZvXt = paramter.value;
                }
            }
            // A missing parameter or a blank value is stored as "0". The field is then never blank
            // again, so the parameter is only ever read once.
            OnMj5dsZvXt = string.IsNullOrWhiteSpace(OnMj5dsZvXt) ? "0" : OnMj5dsZvXt;
            return OnMj5dsZvXt;
        }
        public string GetJDDJTokenFlag()
        {
            return JDDJTokenFlag;
        }
        /// <summary>
        /// Asks the server for a sign-in address and opens it with the system's default handler.
        /// Only the shop's SID and password are sent, with takeout 0.
        /// </summary>
        public BusunessResult JDDJSign()
        {
            bool flag = false;
            string FailText = "";
            try
            {
                string model = JsonConvert.SerializeObject(new Dictionary<string, object>
                {
                    { "takeout",0},
                    { "shopsid",GetSID() },
                    { "shoppwd",GetPWD() }
                });
                var dic = new Dictionary<string, string>()
                {
                    { "bizData",model },
                };
                string[] paramName = dic.Keys.ToArray();
                string[] paramValue = dic.Values.ToArray();
                string url = Constants.TakeOutURI + "/shop/getSign";
                Log4NetService.NotesToFile("url:");
                var result = HttpUtils.request(url, paramName, paramValue, 100);
                Log4NetService.NotesToFile("返回数据:" + result);
                if (!string.IsNullOrWhiteSpace(result))
                {
                    JObject obj = (JObject)JsonConvert.DeserializeObject(result, ClientSynBusiness.JsonSeriSetting);
                    bool IsSuccess = ClientSynBusiness.isSuccessOne(obj);
                    if (IsSuccess)
                    {
                        // flag is set before the address is checked, so an invalid or missing
                        // address still returns success and is only written to the log.
                        flag = true;
                        if (obj["bizData"] != null && !string.IsNullOrWhiteSpace(obj["bizData"].ToString()))
                        {
                            Uri signUri;
                            // Only an absolute http or https address is passed to Process.Start;
                            // any other scheme, or text that is not a URI, is logged instead of
                            // being launched.
                            if (Uri.TryCreate(obj["bizData"].ToString().Trim(), UriKind.Absolute, out signUri)
                                && (signUri.Scheme == Uri.UriSchemeHttp || signUri.Scheme == Uri.UriSchemeHttps))
                            {
                                System.Diagnostics.Process.Start(signUri.AbsoluteUri);
                            }
                            else
                            {
                                Log4NetService.NotesToFile("授权地址无效:" + obj["bizData"].ToString());
                            }
                        }
                    }
                    else
                    {
                        FailText = obj["returnMsg"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                FailText = ex.Message;
                Log4NetService.NotesToFile("授权发生异常:" + ex.ToString());
            }
            return new BusunessResult(flag, FailText);
        }
        #endregion

        #region 外卖商品对应
        /// <summary>
        /// Finds the product only by the ordered item's code, treated as a barcode; the order
        /// master is not read.
        /// </summary>
        public t_bi_productDto GetTakeOutProduct(t_takeout_order_master_ModelDto orderMaster, t_takeout_order_detail_Model orderDetail)
        {
            return rdhj5VeF3yO.QueryProductByBarcode(orderDetail.code);
        }
        #endregion

        #region 商家配送
        /// <summary>
        /// Asks the server to have the merchant deliver the order. On success the result carries
        /// the server's refreshed copy of the order; otherwise, or when the reply has no "bizData",
        /// it carries the order that was passed in.
        /// </summary>
        public BusunessResult DeliverOrder(t_takeout_order_master_ModelDto orderMaster)
        {
            bool flag = false;
            string FailText = "";
            try
            {
                string model = JsonConvert.SerializeObject(new Dictionary<string, object>
                {
                    { "takeout",orderMaster.takeout},
                    { "shopsid",GetSID() },
                    { "shoppwd",GetPWD() },
                    {"masterid",orderMaster.id },
                    {  "orderid", orderMaster.orderid },
                    {  "shopid", orderMaster.shopid }
                });
                var dic = new Dictionary<string, string>()
                {
                    { "bizData",model },
                };
                string[] paramName = dic.Keys.ToArray();
                string[] paramValue = dic.Values.ToArray();
                string url = Constants.TakeOutURI + "/takeOut/deliverOrder";
                Log4NetService.NotesToFile("url:");
                var result = HttpUtils.request(url, paramName, paramValue, 100);
                Log4NetService.NotesToFile("返回数据:" + result);
                if (!string.IsNullOrWhiteSpace(result))
                {
                    JObject obj = (JObject)JsonConvert.DeserializeObject(result, ClientSynBusiness.JsonSeriSetting);
                    bool IsSuccess = ClientSynBusiness.isSuccessOne(obj);
                    if (IsSuccess)
                    {
                        flag = true;
                        if (obj["bizData"] != null && !string.IsNullOrWhiteSpace(obj["bizData"].ToString()))
                        {
                            // The server's copy does not keep the screen's selection state, so
                            // IsSelected is saved first and put back on the new object.
                            var IsSelected = orderMaster.IsSelected;
                            // Reassigning the parameter does not change the caller's variable; the
                            // refreshed order reaches the caller only through the returned result.
                            orderMaster = JsonConvert.DeserializeObject<t_takeout_order_master_ModelDto>(obj["bizData"].ToString(), ClientSynBusiness.JsonSeriSetting);
                            orderMaster.IsSelected = IsSelected;
                            Log4NetService.NotesToFile("DeliverOrder查询结果：" + orderMaster.orderview + "mantuanflag：" + orderMaster.orderstatus.ToString() + orderMaster.orderstatusText);
                        }

                    }
                    else
                    {
                        // A failure reply leaves flag false and passes the server's "returnMsg" on
                        // as the failure text.
                        FailText = obj["returnMsg"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                FailText = ex.Message;
                Log4NetService.NotesToFile("配送发生异常:" + ex.ToString());
            }
            return new BusunessResult(flag, FailText, orderMaster);
        }
        #endregion
    }
}
