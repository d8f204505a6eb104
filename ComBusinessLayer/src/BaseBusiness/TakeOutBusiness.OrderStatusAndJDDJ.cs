/*
 * Keeps delivery-platform orders in step with server pushes, the back end and the local database.
 * A server push arrives as a JObject whose Data member holds an order master as JSON.
 * UpdateOrderStatus copies the status and timestamps onto the matching order already held in
 * takeOutOrderList, and UpdateReturnOK adds returned orders to returnedOrderList with no duplicates. The
 * back-end calls all follow one pattern: a dictionary carrying Sid and pwd is serialized into a
 * single jsonStr form field and sent through HttpUtils.request, then
 * ClientSynBusiness.isSuccessOne judges the reply before Data or Msg is read. These calls never
 * throw; a failure comes back as a false BusunessResult with its message, and the local lookups
 * double single quotes before building SQL.
 */
using Microsoft.Win32;
using Models.ClientModels;
using Models.DBModels;
using Models.DtoModels;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SeviceLayer.DbService;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Windows;
using SeviceLayer;
using System.Windows.Documents;
using System.Windows.Controls;
using System.Management;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using ComBusinessLayer.WebApiBusiness;
using AutoMapper;
using ComBusinessLayer.IBaseBusiness;
using System.Speech.Synthesis;
using System.Web;
using ICSharpCode.SharpZipLib.Zip;
using System.Net.Http.Headers;
using System.Net.Http;
using ComBusinessLayer.IWebApiBusiness;
using GalaSoft.MvvmLight.Messaging;
using DataGrid = System.Windows.Controls.DataGrid;
using System.Speech.Synthesis.TtsEngine;


namespace ComBusinessLayer.BaseBusiness
{
    public partial class TakeOutBusiness : ITakeOutBusiness
    {
        #region 外卖订单状态通知

        /// <summary>
        /// 外卖更新订单状态
        /// </summary>
        /// <param name="obj"></param>
        public void UpdateOrderStatus(JObject obj)
        {
            // The raw push is logged before any parsing, so it is on record even if
            // deserialization later throws.
            if (obj != null)
            {
                Log4NetService.NotesToFile("UpdateOrderStatus|" + obj.ToString());
            }
            string jsonStr = "";
            // Only a non-blank Data member is used; a missing or whitespace-only Data ends the
            // call at the next check without touching any order.
            if (obj["Data"] != null && !string.IsNullOrWhiteSpace(obj["Data"].ToString()))
            {
                jsonStr = obj["Data"].ToString();
            }

            if (string.IsNullOrWhiteSpace(jsonStr))
            {
                return;
            }
            // The shared ClientSynBusiness.JsonSeriSetting keeps field mapping the same as for the
            // other back-end replies. A push whose order has no orderid is ignored entirely.
            t_takeout_order_master_ModelDto takeoutMaster = JsonConvert.DeserializeObject<t_takeout_order_master_ModelDto>(jsonStr, ClientSynBusiness.JsonSeriSetting);
            if (takeoutMaster != null && !string.IsNullOrWhiteSpace(takeoutMaster.orderid))
            {

                // Status 5 plays a refund alert before the held order is looked up, so the sound
                // plays even when the order is not held. Takeout 1 and 2 select different wav
                // files, and any other takeout value plays nothing.
                if (takeoutMaster.orderstatus == 5)
                {
                    if (takeoutMaster.takeout == 1)//饿了么
                    {
                        PlayVoice.PlayWavFile(PlayVoice.CalleNoBillStatus.ELMRefundOrder);
                    }
                    else if (takeoutMaster.takeout == 2)//美团
                    {
                        PlayVoice.PlayWavFile(PlayVoice.CalleNoBillStatus.MTRefundOrder);
                    }
                }
                //查找是否已存在的订单
                t_takeout_order_master_ModelDto existMaster = this.takeOutOrderList.FirstOrDefault(t => t.orderid.Equals(takeoutMaster.orderid));
                // The lookup above matches orderid with Equals, so the match is exact and
                // case-sensitive. When an order is found, only the status and the five event
                // timestamps are copied; other fields of the held order, such as selection state,
                // stay as they were.
                if (existMaster != null)
                {
                    existMaster.orderstatus = takeoutMaster.orderstatus;
                    existMaster.orderconfirmtime = takeoutMaster.orderconfirmtime;
                    existMaster.ordercanceltime = takeoutMaster.ordercanceltime;
                    existMaster.orderapprefundtime = takeoutMaster.orderapprefundtime;
                    existMaster.orderhurrytime = takeoutMaster.orderhurrytime;
                    existMaster.orderrefundtime = takeoutMaster.orderrefundtime;
                }
                else
                {
                    // An order that is not held in memory is not inserted here; the push is
                    // logged with its sort and orderview values and today's orders are queried
                    // on a background thread.
                    Log4NetService.NotesToFile("Main|UpdateOrderStatus|pagesize|" + takeoutMaster.sort.ToString() + ",view=" + takeoutMaster.orderview + ",不是当前页，不处理更新订单！");
                    try
                    {
                        Thread winCompressThread = new Thread(AddQueryMasterReadyToHistory);
                        winCompressThread.SetApartmentState(ApartmentState.STA);
                        winCompressThread.IsBackground = true;
                        winCompressThread.Start();
                    }
                    catch (Exception exception)
                    {
                        // Exceptions here are logged and swallowed, so the push handler does not
                        // throw back to its caller.
                        Log4NetService.NotesToFile(exception.Message);
                    }
                }
            }
        }

        /// <summary>
        /// Builds a takeout-flow row that links a platform order to a local sale. The store and
        /// sale keys (spid, sid, saleid) come from the local bill. The bill number, dates, platform
        /// type, customer details and amount come from the order master, with orderview becoming
        /// billno and phonelist becoming mobile.
        /// </summary>
        private t_takeout_flow_ModelDto GetWaiMaiLocalBill(t_takeout_order_master_ModelDto master, t_sale_masterDto localSaleBill)
        {
            return new t_takeout_flow_ModelDto()
            {
                spid = localSaleBill.spid,
                sid = localSaleBill.sid,
                saleid = localSaleBill.saleid,
                billno = master.orderview,
                billdate = master.ordercreatetime,
                takeouttype = master.takeout,
                name = master.customer,
                mobile = master.phonelist,
                address = master.address,
                rramt = master.rramt,
                createtime = master.createtime,
                updatetime = master.updatetime,
            };
        }
        #endregion

        #region 获取外卖小票 查看周期小票 外卖退单
        /// <summary>
        /// Returns the non-deleted takeout-flow rows for one local sale within the current spid and
        /// sid. The generic T lets callers map the same columns onto their own row type. Single
        /// quotes in saleid are doubled before the value is placed inside the quoted literal.
        /// </summary>
        public List<T> GetSaleTakeOutListBysaleid<T>(string saleid)
        {
            string safeSaleid = saleid == null ? null : saleid.Replace("'", "''");
            string sql = "select * from t_takeout_flow where delflag=0 and spid=" + CommBusiness.GetSPID() + " and sid=" + CommBusiness.GetSID() + " and saleid='" + safeSaleid + "'";
            return DbHelper.ExecuteList<T>(sql);
        }
        #endregion

        #region 更多操作-外卖改配送
        //获取电话
        public BusunessResult GetRealMobile(t_takeout_order_master_ModelDto orderMaster)
        {
            // The three locals start as failure, an empty message and an empty mobile. Any path
            // that neither succeeds nor reads Msg, such as a blank reply, therefore returns false
            // with no message.
            bool success = false;
            string msg = "";
            string mobile = "";
            try
            {
                // The order is identified by its platform code in Takeout, its internal Id, the
                // platform OrderId and ShopId, alongside Sid and pwd from GetSID and GetPWD. The
                // whole dictionary travels as one JSON string under the jsonStr form key.
                string encryptJson = JsonConvert.SerializeObject(new Dictionary<string, object>()
                {
                    {"Takeout",orderMaster.takeout},
                    {"Sid",GetSID()},
                    {"pwd",GetPWD()},
                    {"Id",orderMaster.id},
                    {"OrderId",orderMaster.orderid},
                    {"ShopId",orderMaster.shopid}
                });
                Dictionary<string, string> postData = new Dictionary<string, string>
                {
                    {"jsonStr",encryptJson}
                };
                // Keys and Values of the same Dictionary enumerate in matching order, so index i
                // of each array forms one name/value pair for HttpUtils.request.
                string[] paramsName = postData.Keys.ToArray();
                string[] paramsValue = postData.Values.ToArray();
                string apiURI = Constants.TakeOutURI + "takeout/GetRealMobile.htm";
                Log4NetService.NotesToFile("获取电话请求|");
                var resultStr = HttpUtils.request(apiURI, paramsName, paramsValue, 100);
                Log4NetService.NotesToFile("获取电话返回|" + resultStr);
                if (!string.IsNullOrWhiteSpace(resultStr))
                {
                    JObject jo = (JObject)JsonConvert.DeserializeObject(resultStr, ClientSynBusiness.JsonSeriSetting);
                    // On success the phone number is Data read as a string. Success can be true
                    // while mobile is still empty, when Data is blank.
                    if (ClientSynBusiness.isSuccessOne(jo))
                    {
                        success = true;
                        if (jo["Data"] != null && !string.IsNullOrWhiteSpace(jo["Data"].ToString()))
                        {
                            mobile = jo["Data"].ToString();
                        }
                    }
                    else
                    {
                        msg = jo["Msg"].ToString();
                    }
                    
                }
            }
            catch (Exception ex)
            {
                // Any exception, including a network failure or a reply that is not a JSON object
                // failing the JObject cast, becomes the returned message and is logged with its
                // stack trace.
                msg = ex.Message;
                Log4NetService.NotesToFile(ex.ToString());
            }
            return new BusunessResult(success, msg, mobile);
        }
        #endregion

        #region 外卖查看完成账单
        /// <summary>
        /// 从服务器查询账单
        /// </summary>
        /// <param name="startDate"></param>
        /// <param name="endDate"></param>
        /// <param name="currentPage"></param>
        /// <param name="pageSize"></param>
        /// <returns></returns>
        public BusunessResult QueryFinishOrder(DateTime startDate, DateTime endDate, int currentPage, int pageSize)
        {
            // The result packs totalCount and the page of orders into an object array in that
            // order, so callers read index 0 as int and index 1 as the list. If the call fails,
            // both keep their defaults of 0 and an empty list.
            bool success = false;
            string msg = "";
            int totalCount = 0;
            List<t_takeout_order_master_ModelDto> orderMasterList = new List<t_takeout_order_master_ModelDto>();
            try
            {
                // Takeout 0 is sent instead of one platform's code. Paging values go as strings,
                // and the date range is formatted to the second in 24-hour time.
                string encryptJson = JsonConvert.SerializeObject(new Dictionary<string, object>()
                {
                    {"Takeout",0},
                    {"Sid",GetSID()},
                    {"pwd",GetPWD()},
                    {"currentPage",currentPage.ToString()},
                    {"pageSize",pageSize.ToString()},
                    {"startDate",startDate.ToString("yyyy-MM-dd HH:mm:ss")},
                    {"endDate",endDate.ToString("yyyy-MM-dd HH:mm:ss")},
                });
                Dictionary<string, string> postData = new Dictionary<string, string>
                {
                    {"jsonStr",encryptJson}
                };
                string[] paramsName = postData.Keys.ToArray();
                string[] paramsValue = postData.Values.ToArray();
                string apiURI = Constants.TakeOutURI + "takeout/QueryFinishOrder.htm";
                Log4NetService.NotesToFile("外卖查看完成账单url|" + apiURI + "|currentPage=" + currentPage + ",pageSize=" + pageSize);
                var resultStr = HttpUtils.request(apiURI, paramsName, paramsValue, 100);
                Log4NetService.NotesToFile("外卖查看完成账单result|" + resultStr);
                if (!string.IsNullOrWhiteSpace(resultStr))
                {
                    JObject jo = (JObject)JsonConvert.DeserializeObject(resultStr, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccessOne(jo))
                    {
                        JObject dataJO = (JObject)jo["Data"];
                        // Success needs both a successful reply and an object in Data. A
                        // successful reply with null Data still reports false, with an empty
                        // message.
                        if (dataJO != null)
                        {
                            success = true;
                            if (dataJO["list"] != null && !string.IsNullOrWhiteSpace(dataJO["list"].ToString()))
                            {
                                // The deserialized list replaces the empty default only when list
                                // is present. A missing or null list therefore yields an empty
                                // list rather than null.
                                orderMasterList = JsonConvert.DeserializeObject<List<t_takeout_order_master_ModelDto>>(dataJO["list"].ToString(), ClientSynBusiness.JsonSeriSetting);
                            }
                            if (dataJO["pageCount"] != null && !string.IsNullOrWhiteSpace(dataJO["pageCount"].ToString()))//总数量
                            {
                                // pageCount is taken as the total number of orders, not pages. For
                                // example, a pageCount of "37" with pageSize 10 puts 37 at index 0
                                // of the result.
                                totalCount = Convert.ToInt32(dataJO["pageCount"].ToString());
                            }
                        }

                    }
                    else
                    {
                        msg = jo["Msg"].ToString();
                    }
                    
                }
            }
            catch(Exception ex)
            {
                // Unlike the other back-end calls, this exception is not logged; only its message
                // is returned.
                msg = ex.Message;
            }
            return new BusunessResult(success, msg, new object[] { totalCount, orderMasterList });
        }
        #endregion

        #region 366
        /// <summary>
        /// Looks up the local take-out sale (not a refund, opertype 3) for the current sid whose
        /// mallbillid, where GetSaleMaster keeps the order's orderview, matches. The values go in
        /// as parameters, and ExecuteObject yields a single t_sale_master.
        /// </summary>
        public t_sale_master getTakeOutLocalBill(string billno)
        {
            return DbHelper.ExecuteObject<t_sale_master>("select * from t_sale_master where sid=@sid and mallbillid=@billno and opertype<>3", new { sid = CommBusiness.GetSID(), billno = billno });
        }
        #endregion

        #region 外卖退货通知更新订单状态
        /// <summary>
        /// Reads Data the same way UpdateOrderStatus does. Instead of changing a held order, it
        /// stores the returned order through AddSaveReturnBill.
        /// </summary>
        public void UpdateReturnOK(JObject obj)
        {
            if (obj != null)
            {
                Log4NetService.NotesToFile("UpdateReturnOK|" + obj.ToString());
            }
            string jsonStr = "";
            if (obj["Data"] != null && !string.IsNullOrWhiteSpace(obj["Data"].ToString()))
            {
                jsonStr = obj["Data"].ToString();
            }

            if (string.IsNullOrWhiteSpace(jsonStr))
            {
                return;
            }
            t_takeout_order_master_ModelDto takeoutMaster = JsonConvert.DeserializeObject<t_takeout_order_master_ModelDto>(jsonStr, ClientSynBusiness.JsonSeriSetting);
            // Data that deserializes to null is logged and dropped.
            if (takeoutMaster == null)
            {
                Log4NetService.NotesToFile("returnSaveSale||外卖转换实体类null");
                return;
            }
            // AddSaveReturnBill returns 1 when it adds the order and 0 when the order is already
            // held. A repeated return push for the same orderid therefore leaves the stored list
            // unchanged.
            if (AddSaveReturnBill(takeoutMaster) <= 0)
            {
                Log4NetService.NotesToFile("Main|UpdateReturnOK|pagesize|" + takeoutMaster.sort.ToString() + "," + takeoutMaster.orderview + "不是当前页，不处理更新订单！");
            }
        }
        /// <summary>
        /// 存储外卖退单外卖订单
        /// </summary>
        public int AddSaveReturnBill(t_takeout_order_master_ModelDto order)
        {
            // Duplicates are found by orderid alone, and the first stored copy wins. Later data
            // for the same order is not merged into it.
            if (returnedOrderList.FirstOrDefault(item => item.orderid.Equals(order.orderid)) == null)
            {
                returnedOrderList.Add(order);
                return 1;
            }
            else
            {
                return 0;
            }
        }

        #endregion

        #region 外卖对接京东到家
        //获取配置
        public string GetJDDJFlag()
        {
            // GetParameter is called only while jddjMerchantFlag is blank. Once a value is cached
            // there, later calls return it directly.
            if (string.IsNullOrWhiteSpace(jddjMerchantFlag))//获取京东到家对接商户
            {
                t_bi_parameter t_Bi_Parameter = paramBusiness.GetParameter(CommBusiness.GetSID(), Constants.TakeOutJDDJFlag, "");
                if (t_Bi_Parameter != null)
                {
                    jddjMerchantFlag = t_Bi_Parameter.value;
                }
            }
            // A missing parameter row or a blank value becomes "0", and that value is cached too.
            // For example, with no parameter row the first call returns "0" and every later call
            // returns "0" without querying again.
            jddjMerchantFlag = string.IsNullOrWhiteSpace(jddjMerchantFlag) ? "0" : jddjMerchantFlag;
            return jddjMerchantFlag;
        }

        public string GetJDDJTokenFlag()
        {
            // Returns JDDJTokenFlag as it currently stands; nothing in this method sets or
            // refreshes it.
            return JDDJTokenFlag;
        }

        /// <summary>
        /// Asks the back end for a sign-in address and opens it with the system's default handler.
        /// Only the success flag and message are returned, not the address.
        /// </summary>
        public BusunessResult JDDJSign()
        {
            bool success = false;
            string msg = "";
            try
            {
                string encryptJson = JsonConvert.SerializeObject(new Dictionary<string, object>()
                {
                    {"Takeout",0},
                    {"Sid",GetSID()},
                    {"pwd",GetPWD()}
                });
                Dictionary<string, string> postData = new Dictionary<string, string>
                {
                    {"jsonStr",encryptJson}
                };
                string[] paramsName = postData.Keys.ToArray();
                string[] paramsValue = postData.Values.ToArray();
                string apiURI = Constants.TakeOutURI + "takeout/JDDJSign.htm";
                Log4NetService.NotesToFile("京东签名|发送");
                var resultStr = HttpUtils.request(apiURI, paramsName, paramsValue, 100);
                Log4NetService.NotesToFile("京东签名result|" + resultStr);
                if (!string.IsNullOrWhiteSpace(resultStr))
                {
                    JObject jo = (JObject)JsonConvert.DeserializeObject(resultStr, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccessOne(jo))
                    {
                        success = true;
                        if (jo["Data"] != null && !string.IsNullOrWhiteSpace(jo["Data"].ToString()))
                        {
                            Uri signUri;
                            // Data is opened only when it parses as an absolute http or https URI.
                            // A relative path or another scheme, such as file, is logged and not
                            // started, while the call still reports success.
                            if (Uri.TryCreate(jo["Data"].ToString().Trim(), UriKind.Absolute, out signUri)
                                && (signUri.Scheme == Uri.UriSchemeHttp || signUri.Scheme == Uri.UriSchemeHttps))
                            {
                                Process.Start(signUri.AbsoluteUri);
                            }
                            else
                            {
                                Log4NetService.NotesToFile("京东签名|地址无效|" + jo["Data"].ToString());
                            }
                        }
                    }
                    else
                    {
                        msg = jo["Msg"].ToString();
                    }
                }
            }
            catch(Exception ex)
            {
                msg = ex.Message;
                Log4NetService.NotesToFile("京东签名|" + ex.ToString());
            }
            return new BusunessResult(success, msg);
        }
        #endregion
        /// <summary>
        /// 获取外卖商品
        /// </summary>
        /// <param name="orderMaster"></param>
        /// <param name="orderDetail"></param>
        /// <returns></returns>
        public t_bi_productDto GetTakeOutProduct(t_takeout_order_master_ModelDto orderMaster, t_takeout_order_detail_Model orderDetail)
        {
            // Only the detail's code is used, looked up as a barcode through productBusiness. The
            // order master argument does not affect the result.
            return productBusiness.QueryProductByBarcode(orderDetail.code);
        }
        /// <summary>
        /// 配送
        /// </summary>
        /// <param name="orderMaster"></param>
        /// <returns></returns>
        public BusunessResult DeliverOrder(t_takeout_order_master_ModelDto orderMaster)
        {
            bool success = false;
            string msg = "";
            try
            {
                // Sends the same order identification as GetRealMobile, but to the DeliverOrder
                // endpoint.
                string encryptJson = JsonConvert.SerializeObject(new Dictionary<string, object>()
                {
                    {"Takeout",orderMaster.takeout},
                    {"Sid",GetSID()},
                    {"pwd",GetPWD()},
                    {"Id",orderMaster.id},
                    {"OrderId",orderMaster.orderid},
                    {"ShopId",orderMaster.shopid}
                });
                Dictionary<string, string> postData = new Dictionary<string, string>
                {
                    {"jsonStr",encryptJson}
                };
                string[] paramsName = postData.Keys.ToArray();
                string[] paramsValue = postData.Values.ToArray();
                string apiURI = Constants.TakeOutURI + "takeout/DeliverOrder.htm";
                Log4NetService.NotesToFile("外卖配送|");
                var resultStr = HttpUtils.request(apiURI, paramsName, paramsValue, 100);
                Log4NetService.NotesToFile("外卖配送result|" + resultStr);
                if (!string.IsNullOrWhiteSpace(resultStr))
                {
                    JObject jo = (JObject)JsonConvert.DeserializeObject(resultStr, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccessOne(jo))
                    {
                        success = true;
                        if (jo["Data"] != null && !string.IsNullOrWhiteSpace(jo["Data"].ToString()))
                        {
                            // When the reply carries Data, the order is replaced by the server's
                            // updated copy. IsSelected is saved first and put back, so the
                            // replacement keeps the caller's selection.
                            bool isSelected = orderMaster.IsSelected;
                            orderMaster = JsonConvert.DeserializeObject<t_takeout_order_master_ModelDto>(jo["Data"].ToString(), ClientSynBusiness.JsonSeriSetting);
                            orderMaster.IsSelected = isSelected;
                            Log4NetService.NotesToFile("外卖配送.查找衍生详情." + orderMaster.orderview + ",orderstatus=" + orderMaster.orderstatus.ToString() + orderMaster.orderstatusText);
                        }
                    }
                    else
                    {
                        msg = jo["Msg"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                msg = ex.Message;
                Log4NetService.NotesToFile("外卖配送|" + ex.ToString());
            }
            // The returned object is the server's copy when Data was present, and otherwise the
            // instance passed in. Reassigning the parameter does not change the caller's
            // reference, so the caller must take the updated order from the result.
            return new BusunessResult(success, msg, orderMaster);
        }
    }
}
