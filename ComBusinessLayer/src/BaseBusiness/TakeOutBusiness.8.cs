/*
 * Reads takeout settings through d8Gj5hsXirC and keeps each one in a field, so it is looked up
 * once per instance. It counts orders from the in-memory list lm3j5b87XqS and calls the cloud
 * service to check status, change the store and sign up a platform. The platform flags and the
 * auto flags load on first use and fall back to "N" when blank. The auto-flag setters write back
 * into the parameter object that the matching getter loaded, so that getter has to run first.
 * Every cloud call posts the same JSON (tplType 0, shop id, key) as one "param" form field, logs
 * the request and the reply, and turns the reply into a BusunessResult.
 */
using ComBusinessLayer.IWebApiBusiness;
using ComBusinessLayer.WebApiBusiness;
using Models;
using Models.ClientModels;
using Models.CommModels;
using Models.DBModels;
using Models.DtoModels;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SeviceLayer;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;

namespace ComBusinessLayer.BaseBusiness
{
    /// <summary>
    /// 类名： 基础：外卖单 控制器
    /// 类功能：
    /// </summary>
    public partial class TakeOutBusiness : ITakeOutBusiness
    {
        #region 局部变量
        /// <summary>是否自动获取外卖单</summary>
        private string orderAutoGetFlag = null;

        /// <summary>是否自动打印外卖单</summary>
        private string orderAutoPrintFlag = null;
        
        /// <summary>自动获取外卖单</summary>        
        private t_bi_parameter orderAutoGetFlagParameter;

        /// <summary>自动打印外卖单</summary>        
        private t_bi_parameter orderAutoPrintFlagParameter;

        //饿了么店铺ID
        private string elmShopId = null;

        //饿了么渠道密钥
        private string elmChannelKey = null;

        //美团标识
        private string meituanFlag = null;

        //饿了么标识
        private string elmFlag = null;

        private string reservedFlag = null;

        private BackgroundWorker worker;

        private bool busyFlag;

        #endregion

        #region public 方法

        /// <summary>
        /// 获取是否自动获取外卖单
        /// </summary>
        public string OrderAutoGetFlag
        {
            get
            {
                return orderAutoGetFlag;
            }
            set
            {
                // Only changes the cached string; SetOrderAutoGetFlag is the path that also writes
                // the value to the parameter store.
                orderAutoGetFlag = value;
            }
        }



        /// <summary>
        /// 获取美团标识
        /// </summary>
        public string GetMeiTuanFlag()
        {
            //读取美团标识
            if (String.IsNullOrWhiteSpace(meituanFlag))
            {
                // The lookup runs only while the cached value is blank and passes an empty
                // default, so a missing parameter leaves the field blank for the fallback below.
                t_bi_parameter parameter = d8Gj5hsXirC.GetParameter(CommBusiness.GetSID(),
                    Constants.TakeOutMeiTuanFlag, "");
                if (parameter != null)
                {
                    meituanFlag = parameter.value;
                }
            }
            // A blank value becomes "N" and is cached. Because "N" is not blank, later calls skip
            // the lookup, and a later change in the store is not seen by this instance. Example:
            // no stored parameter gives "N" on the first call and on every call after it.
            meituanFlag = String.IsNullOrWhiteSpace(meituanFlag) ? "N" : meituanFlag;
            return meituanFlag;
        }
        /// <summary>
        /// 获取饿了么标识
        /// </summary>
        public string GetElmFlag()
        {
            //读取饿了么标识
            if (String.IsNullOrWhiteSpace(elmFlag))
            {
                // Same lazy load as the Meituan flag: the lookup happens only while elmFlag is
                // blank, and the fallback below then fixes it at "N" if nothing was stored.
                t_bi_parameter parameter = d8Gj5hsXirC.GetParameter(CommBusiness.GetSID(),
                    Constants.TakeOutElmFlag, "");
                if (parameter != null)
                {
                    elmFlag = parameter.value;
                }
            }
            // Caching the "N" default stops the lookup from repeating on every call.
            elmFlag = String.IsNullOrWhiteSpace(elmFlag) ? "N" : elmFlag;
            return elmFlag;
        }


        /// <summary>
        /// 获取SID
        /// </summary>
        public string GetSID()
        {
            // Caches only on null, not on blank, so a stored empty string is kept and returned as
            // is. If no parameter exists the field stays null and the lookup repeats on each call;
            // GetTakeOutStatus relies on a blank result here to refuse the request.
            if (elmShopId == null)
            {
                t_bi_parameter parameter = d8Gj5hsXirC.GetParameter(CommBusiness.GetSID(),
                    Constants.TakeOutID, "");
                if (parameter != null)
                {
                    elmShopId = parameter.value;
                }
            }
            return elmShopId;
        }


        /// <summary>
        /// 获取PWD
        /// </summary>
        public string GetPWD()
        {
            // Loads the same way as GetSID: it caches any found value, even an empty one, and
            // repeats the lookup only while the field is null.
            if (elmChannelKey == null)
            {
                t_bi_parameter parameter = d8Gj5hsXirC.GetParameter(CommBusiness.GetSID(),
                    Constants.TakeOutPWD, "");
                if (parameter != null)
                {
                    elmChannelKey = parameter.value;
                }
            }
            return elmChannelKey;
        }

        /// <summary>
        /// 获取外卖单栏目集合
        /// </summary>
        /// <returns></returns>
        public List<t_takeout_order_master_ModelDto> GetOrderList()
        {
            // Returns the field itself, so callers see later changes such as the Clear and refill
            // done by GetTestData.
            return lm3j5b87XqS;
        }

        public void GetTestData()
        {
            // Clearing first means repeated calls leave exactly 20 orders instead of adding 20
            // more each time.
            lm3j5b87XqS.Clear();
            // Runs with i from 1 to 20, so twenty orders, all with takeout 1.
            for (int i = 1; i < 20 + 1; i++)
            {
                t_takeout_order_master_ModelDto dto = new t_takeout_order_master_ModelDto();
                dto.customer = "张三";
                dto.phonelist = "13980673768";
                dto.createtime = new DateTime(2021, 8, 9, 12, 25,22);
                dto.orderview = "夜宵";
                dto.takeout = 1;//饿了么
                dto.orderstatus = (int)OrderStatus.New;//新单
                // The checks below run in order and a later one overwrites an earlier one. i=4 is
                // first set to Accept and then to Cancel. The result is Accept for i=2, Sending
                // for i=3, Cancel for i=4, Invalid for i=5, Sent for i=10 and New for the other
                // 15.
                if (i == 2 || i == 4)
                {
                    dto.orderstatus = (int)OrderStatus.Accept;//已接单
                }
                if (i == 3)
                {
                    dto.orderstatus = (int)OrderStatus.Sending;//已出单
                }
                if (i == 10)
                {
                    dto.orderstatus = (int)OrderStatus.Sent;
                }
                if (i == 4)
                {
                    dto.orderstatus = (int)OrderStatus.Cancel;//取消单
                }
                if (i == 5)
                {
                    dto.orderstatus = (int)OrderStatus.Invalid;//无效单
                }
                // The header amounts are the same fixed values for every order and are not worked
                // out from the detail lines.
                dto.amt = 15;
                dto.rramt = 20;
                dto.deliverfee = 3;
                // Each order gets its own new collection holding two lines whose totals are qty
                // times price: 2×3=6 and 2×5=10.
                dto.detail = new ObservableCollection<t_takeout_order_detail_Model>();
                dto.detail.Add(new t_takeout_order_detail_Model()
                {
                    code = "0001",
                    name = "牛肉炸酱面",
                    qty = 2,
                    price = 3,
                    total = 6
                });
                dto.detail.Add(new t_takeout_order_detail_Model()
                {
                    code = "0005",
                    name = "炸鸡翅",
                    qty = 2,
                    price = 5,
                    total = 10
                });
                lm3j5b87XqS.Add(dto);
            }
        }

        /// <summary>
        /// 获取数量
        /// </summary>
        /// <param name="status"></param>
        /// <param name="takeout"></param>
        /// <returns></returns>
        public int GetStatusNums(int status, int takeout)
        {
            // A takeout of 0 means all platforms; any other value also filters on the platform.
            // Example after GetTestData: GetStatusNums((int)OrderStatus.New, 0) gives 15, and with
            // takeout 1 it also gives 15, since every test order has takeout 1.
            if (takeout != 0)
            {
                // Counts only what is in lm3j5b87XqS and makes no server call, so the numbers are
                // only as fresh as the last fill of that list.
                return lm3j5b87XqS.Where(order => order.orderstatus == status && order.takeout == takeout).Count();
            }
            else
            {
                return lm3j5b87XqS.Where(order => order.orderstatus == status).Count();
            }
        }


        /// <summary>
        /// 获取饿了么tokenflag
        /// </summary>
        /// <returns></returns>
        public string GetElmTokenFlag()
        {
            return ElmTokenFlag;
        }

        /// <summary>
        /// 获取美团tokenflag
        /// </summary>
        /// <returns></returns>
        public string GetMeituanTokenFlag()
        {
            return MeituanTokenFlag;
        }

        /// <summary>
        /// 获取外卖单是否自动获取
        /// </summary>
        /// <returns></returns>
        public bool GetOrderAutoGetFlag()
        {
            // Goes through the property so the lazy load and the OrderAutoGetFlag setter share one
            // field. The "N" passed here is the default for the lookup.
            if (OrderAutoGetFlag == null)
            {
                // Stores the parameter object as well as its value, because SetOrderAutoGetFlag
                // later updates this same object.
                orderAutoGetFlagParameter = d8Gj5hsXirC.GetParameter(CommBusiness.GetSID(),
                    Constants.TakeOutOrderAutoGetFlag, "N");
                if (orderAutoGetFlagParameter != null)
                {
                    OrderAutoGetFlag = orderAutoGetFlagParameter.value;
                }
            }
            OrderAutoGetFlag = String.IsNullOrWhiteSpace(OrderAutoGetFlag) ? "N" : OrderAutoGetFlag;
            // Only an exact "Y" counts as on; "y", "N" or anything else gives false.
            if (OrderAutoGetFlag == "Y")
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 获取外卖单是否自动打印
        /// </summary>
        /// <returns></returns>
        public bool GetOrderAutoPrintFlag()
        {
            if (orderAutoPrintFlag == null)
            {
                // Keeps the loaded object for SetOrderAutoPrintFlag to change and save later.
                orderAutoPrintFlagParameter = d8Gj5hsXirC.GetParameter(CommBusiness.GetSID(),
                    Constants.TakeOutOrderAutoPrintFlag, "N");
                if (orderAutoPrintFlagParameter != null)
                {
                    orderAutoPrintFlag = orderAutoPrintFlagParameter.value;
                }
            }
            orderAutoPrintFlag = String.IsNullOrWhiteSpace(orderAutoPrintFlag) ? "N" : orderAutoPrintFlag;
            // Same rule as the auto-get flag: true only for exactly "Y".
            if (orderAutoPrintFlag == "Y")
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 保存是否自动获取外卖单
        /// </summary>
        /// <returns></returns>
        public void SetOrderAutoGetFlag(string flag)
        {
            // Needs GetOrderAutoGetFlag to have loaded orderAutoGetFlagParameter first, and that
            // load must have found a parameter, because the next line writes through it. The cache
            // and the store are both set, so the getter returns the new value without another
            // lookup.
            OrderAutoGetFlag = flag;
            orderAutoGetFlagParameter.value = flag;
            // Saves the changed parameter object back through d8Gj5hsXirC.
            d8Gj5hsXirC.UpdateParameter(orderAutoGetFlagParameter);
        }

        /// <summary>
        /// 保存是否自动打印外卖单
        /// </summary>
        /// <returns></returns>
        public void SetOrderAutoPrintFlag(string flag)
        {
            // Same order rule as SetOrderAutoGetFlag: GetOrderAutoPrintFlag must have loaded
            // orderAutoPrintFlagParameter first.
            orderAutoPrintFlag = flag;
            orderAutoPrintFlagParameter.value = flag;
            d8Gj5hsXirC.UpdateParameter(orderAutoPrintFlagParameter);
        }

        /// <summary>
        /// 获取云端连接状态
        /// </summary>
        /// <returns></returns>
        public BusunessResult GetTakeOutStatus()
        {
            //参数校验            
            if (String.IsNullOrWhiteSpace(GetSID()))
            {
                return new BusunessResult(false, "请先设置店铺ID");
            }

            // These defaults are what comes back when the reply is blank: failure, an empty
            // message and platform state 0.
            bool success = false;
            string msg = "";
            int elmYunDuanPlatform = 0;
            try
            {
                // Same payload shape in every cloud call: tplType 0 plus the cached shop id and
                // key from GetSID and GetPWD.
                var data = new Dictionary<string, object>
                {
                    {"tplType",0 },
                    { "sid",GetSID()},
                    { "pwd",GetPWD()},
                };
                // The whole payload travels as one JSON string in a single form field named
                // "param".
                var collection = new Dictionary<string, string>
                {
                    { "param", JsonConvert.SerializeObject(data) }
                };
                
                // Both arrays come from the same one-entry dictionary, so keys[0] and values[0]
                // stay paired.
                string[] keys = collection.Keys.ToArray();
                string[] values = collection.Values.ToArray();
                string url = Constants.TakeOutURI + "/client-tplGetStatus";

                Log4NetService.NotesToFile("TakeOutBusiness.GetTakeOutStatus() 请求开始");
                // The response text is logged in full on the next line before it is parsed.
                string res = HttpUtils.request(url, keys, values, 100);
                Log4NetService.NotesToFile("TakeOutBusiness.GetTakeOutStatus() 请求结果 response=" + res);

                // An empty or whitespace reply skips parsing and keeps success false with no
                // message.
                if (!string.IsNullOrWhiteSpace(res))
                {
                    // The reply must be a JSON object; the shared isSuccessOne check decides
                    // success, and its "msg" field carries the error text otherwise.
                    JObject dataJo = (JObject)JsonConvert.DeserializeObject(res, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccessOne(dataJo))
                    {
                        success = true;
                        // "data" holds JSON text of its own, so it is turned into a string and
                        // parsed a second time.
                        if (dataJo["data"] != null && !String.IsNullOrWhiteSpace(dataJo["data"].ToString()))
                        {

                            //获取对象
                            JObject statusJo = (JObject)JsonConvert.DeserializeObject(dataJo["data"].ToString(), ClientSynBusiness.JsonSeriSetting);

                            // Any one of the elm, meituan, jddj or store statuses being exactly
                            // "open" makes the third result value 1; otherwise it stays 0.
                            // Example: only meituanStatus "open" gives 1.
                            if (statusJo["elmStatus"].ToString() == "open" || statusJo["meituanStatus"].ToString() == "open"
                                || statusJo["jddjStatus"].ToString() == "open" || statusJo["storeStatus"].ToString() == "open")
                            {
                                elmYunDuanPlatform = 1;
                            }
                        }
                    }
                    else
                    {
                        // On a reported failure the server's "msg" text becomes the message and
                        // success stays false.
                        msg = dataJo["msg"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                // The caller gets only the short exception message, while the log gets the full
                // exception text.
                msg = ex.Message;
                Log4NetService.NotesToFile("TakeOutBusiness.GetTakeOutStatus() 异常：" + ex.ToString());
            }
            // The third value is the platform state worked out above: 1 if any status is "open", 0
            // otherwise.
            return new BusunessResult(success, msg, elmYunDuanPlatform);
        }

        /// <summary>
        /// 营业门店
        /// </summary>
        /// <returns></returns>
        public BusunessResult OpenStore()
        {
            // Refuses before any request unless at least one of the Elm, Meituan or JDDJ token
            // flags is exactly "Y".
            bool success = false;
            string msg = "";
            //参数校验
            if (ElmTokenFlag != "Y" && MeituanTokenFlag != "Y" && JDDJTokenFlag != "Y")
            {
                return new BusunessResult(false, "请先设置店铺ID/密钥或授权一个平台");
            }

            try
            {
                var data = new Dictionary<string, object>
                {
                    {"tplType",0 },
                    { "sid",GetSID()},
                    { "pwd",GetPWD()},
                };
                var collection = new Dictionary<string, string>
                {
                    { "param", JsonConvert.SerializeObject(data) }
                };
              
                string[] keys = collection.Keys.ToArray();
                string[] values = collection.Values.ToArray();
                // Posts to the store-change endpoint with the standard payload.
                string url = Constants.TakeOutURI + "/clientElm-storeChange";
                Log4NetService.NotesToFile("TakeOutBusiness.OpenStore() 请求开始");
                string res = HttpUtils.request(url, keys, values, 100);
                Log4NetService.NotesToFile("TakeOutBusiness.OpenStore() 请求结果 response=" + res);

                // A blank reply keeps the default result: false with an empty message.
                if (!string.IsNullOrWhiteSpace(res))
                {
                    JObject dataJo = (JObject)JsonConvert.DeserializeObject(res, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccessOne(dataJo))
                    {
                        success = true;
                    }
                    else
                    {
                        // The server's message is passed back to the caller unchanged.
                        msg = dataJo["msg"].ToString();                   
                    }
                }
            }
            catch (Exception ex)
            {
                msg = ex.Message;
                Log4NetService.NotesToFile("TakeOutBusiness.OpenStore() 异常：" + ex.ToString());
            }
            return new BusunessResult(success, msg);
        }

        /// <summary>
        /// 门店打烊
        /// </summary>
        /// <returns></returns>
        public BusunessResult CloseStore()
        {
            // Builds the same kind of result as OpenStore: success only when isSuccessOne accepts
            // the reply.
            bool success = false;
            string msg = "";
            try
            {
                var data = new Dictionary<string, object>
                {
                    {"tplType",0 },
                    { "sid",GetSID()},
                    { "pwd",GetPWD()},
                };
                var collection = new Dictionary<string, string>
                {
                    { "param", JsonConvert.SerializeObject(data) }
                };
              
                string[] keys = collection.Keys.ToArray();
                string[] values = collection.Values.ToArray();
                // Posts to the store-change endpoint with the standard payload.
                string url = Constants.TakeOutURI + "/clientElm-storeChange";
                Log4NetService.NotesToFile("TakeOutBusiness.CloseStore() 请求开始");
                string res = HttpUtils.request(url, keys, values, 100);
                Log4NetService.NotesToFile("TakeOutBusiness.CloseStore() 请求结果 response=" + res);


                // A blank reply keeps the default result: false with an empty message.
                if (!string.IsNullOrWhiteSpace(res))
                {
                    JObject dataJo = (JObject)JsonConvert.DeserializeObject(res, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccessOne(dataJo))
                    {
                        success = true;
                    }
                    else
                    {
                        msg = dataJo["msg"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                msg = ex.Message;
                Log4NetService.NotesToFile("TakeOutBusiness.CloseStore() 异常：" + ex.ToString());
            }
            return new BusunessResult(success, msg);
        }

        /// <summary>
        /// 饿了么签约
        /// </summary>
        /// <returns></returns>
        public BusunessResult ElmSign()
        {
            // Asks the server for the Elm authorisation address; success does not depend on
            // whether an address came back.
            bool success = false;
            string msg = "";
            try
            {
                var data = new Dictionary<string, object>
                {
                    {"tplType",0 },
                    { "sid",GetSID()},
                    { "pwd",GetPWD()},
                };
                var collection = new Dictionary<string, string>
                {
                    { "param", JsonConvert.SerializeObject(data) }
                };
                
                string[] keys = collection.Keys.ToArray();
                string[] values = collection.Values.ToArray();
                string url = Constants.TakeOutURI + "/clientElmTemp-sign";
                Log4NetService.NotesToFile("TakeOutBusiness.ElmSign() 请求开始");
                string res = HttpUtils.request(url, keys, values, 100);
                Log4NetService.NotesToFile("TakeOutBusiness.ElmSign() 请求结果 response=" + res);

                if (!string.IsNullOrWhiteSpace(res))
                {
                    JObject dataJo = (JObject)JsonConvert.DeserializeObject(res, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccessOne(dataJo))
                    {
                        success = true;
                        if (dataJo["data"] != null && !String.IsNullOrWhiteSpace(dataJo["data"].ToString()))
                        {
                            // The returned "data" string is taken as the address to open, and
                            // OpenWebPage ignores it unless it is an absolute http or https link.
                            OpenWebPage(dataJo["data"].ToString());
                        }
                    }
                    else
                    {
                        msg = dataJo["msg"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                msg = ex.Message;
                Log4NetService.NotesToFile("TakeOutBusiness.ElmSign() 异常：" + ex.ToString());
            }
            return new BusunessResult(success, msg);
        }

        /// <summary>
        /// 美团签约
        /// </summary>
        /// <returns></returns>
        public BusunessResult MeituanSign()
        {
            // Same flow as ElmSign, but against the Meituan sign endpoint.
            bool success = false;
            string msg = "";
            try
            {
                var data = new Dictionary<string, object>
                {
                    {"tplType",0 },
                    { "sid",GetSID()},
                    { "pwd",GetPWD()},
                };
                var collection = new Dictionary<string, string>
                {
                    { "param", JsonConvert.SerializeObject(data) }
                };
               
                string[] keys = collection.Keys.ToArray();
                string[] values = collection.Values.ToArray();
                string url = Constants.TakeOutURI + "/clientMeituanTemp-sign";
                Log4NetService.NotesToFile("TakeOutBusiness.MeituanSign() 请求开始");
                string res = HttpUtils.request(url, keys, values, 100);
                Log4NetService.NotesToFile("TakeOutBusiness.MeituanSign() 请求结果 response=" + res);

                if (!string.IsNullOrWhiteSpace(res))
                {
                    JObject dataJo = (JObject)JsonConvert.DeserializeObject(res, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccessOne(dataJo))
                    {
                        success = true;
                        if (dataJo["data"] != null && !String.IsNullOrWhiteSpace(dataJo["data"].ToString()))
                        {
                            // A non-blank "data" is handed to OpenWebPage; a blank one still
                            // counts as success with nothing opened.
                            OpenWebPage(dataJo["data"].ToString());
                        }
                    }
                    else
                    {
                        msg = dataJo["msg"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                msg = ex.Message;
                Log4NetService.NotesToFile("TakeOutBusiness.MeituanSign() 异常：" + ex.ToString());
            }
            return new BusunessResult(success, msg);
        }

        #endregion

        /// <summary>
        /// 仅打开http/https网页地址
        /// </summary>
        private static void OpenWebPage(string address)
        {
            Uri uri;
            // Relative links, malformed text and schemes other than http and https are dropped
            // silently, so nothing else reaches Process.Start.
            if (Uri.TryCreate(address, UriKind.Absolute, out uri)
                && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps))
            {
                // Starts the normalised absolute form of the address, so the system's default
                // handler for that link opens it.
                Process.Start(uri.AbsoluteUri);
            }
        }
    }
}
