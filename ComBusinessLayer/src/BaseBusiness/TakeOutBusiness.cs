/*
 * Keeps the store's takeout settings and orders for the point-of-sale client and calls the takeout
 * web service. The store id, password, per-platform open flags and the auto-accept and auto-print
 * flags are read lazily through paramBusiness.GetParameter, keyed by CommBusiness.GetSID(), and
 * cached in fields, so each getter queries only until it holds a value. The two auto flags also
 * keep their parameter record, so the setters can write a new value back to it. Orders live in the
 * list takeOutOrderList, which GetOrderList hands out, GetTestData refills and GetStatusNums counts.
 * Every service call posts one form field, header, holding JSON with the store id and password;
 * ClientSynBusiness.isSuccessOne judges the reply, and its summary carries the error text.
 */
using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer.WebApiBusiness;
using Models.ClientModels;
using Models.DBModels;
using Models.DtoModels;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SeviceLayer;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ComBusinessLayer.BaseBusiness
{
    /// <summary>
    /// 外卖管理
    /// </summary>
    public partial class TakeOutBusiness : IWebApiBusiness.ITakeOutBusiness
    {
        // The fields the sections of this class share: the order lists (takeOutOrderList for
        // GetOrderList, returnedOrderList for the auto-accept worker bgwOrderAutoGenOrder; Syn refills
        // takeOutOrderList), the account uuid and signature the service returns, and the cached JD
        // merchant parameter.
        private System.ComponentModel.BackgroundWorker bgwOrderAutoGenOrder;
        private List<t_takeout_order_master_ModelDto> takeOutOrderList = new List<t_takeout_order_master_ModelDto>();
        private List<t_takeout_order_master_ModelDto> returnedOrderList = new List<t_takeout_order_master_ModelDto>();
        private string takeOutUuid;
        private string takeOutSignature;
        private string jddjMerchantFlag;
        /// <summary>
        /// 订单自动接收标记
        /// </summary>
        private String _OrderAutoGetFlag;
        /// <summary>
        /// 订单自动接收标记
        /// </summary>
        public String OrderAutoGetFlag { get => _OrderAutoGetFlag; set => _OrderAutoGetFlag = value; }
        /// <summary>
        /// 订单自动打印标记
        /// </summary>
        private String OrderAutoPrintFlag;
        /// <summary>
        /// 订单自动接收参数
        /// </summary>
        private t_bi_parameter ParamOrderAutoGetFlag;
        /// <summary>
        /// 订单自动打印参数
        /// </summary>
        private t_bi_parameter ParamOrderAutoPrintFlag;
        /// <summary>
        /// 门店ID
        /// </summary>
        private String _TakeOutId;
        /// <summary>
        /// 门店密码
        /// </summary>
        private String _TakeOutPwd;
        /// <summary>
        /// 是否开店 0:关闭中  1:营业中  2：休息中
        /// </summary>
        private String _MeiTuanTakeOutFlag;
        /// <summary>
        /// 是否开店 0:关闭中  1:营业中  2：休息中
        /// </summary>
        private String _ElmTakeOutFlag;
        /// <summary>
        /// 是否开店 0:关闭中  1:营业中  2：休息中
        /// </summary>
        private String _TakeOutFlag;

        /// <summary>
        /// 后台任务
        /// </summary>
        private System.ComponentModel.BackgroundWorker AutoOrderWorker;

        /// <summary>
        /// 是否加载实时订单列表
        /// </summary>
        private Boolean IsLoadingAutoOrderList = false;

        /// <summary>
        /// 获取美团的开关状态
        /// </summary>
        /// <returns>
        /// 0 OK
        /// 1 已打烊 2 休息中
        /// </returns>
        public String GetMeiTuanFlag()
        {
            // Only a blank cached value triggers a lookup; once a value, or the "0" default below,
            // is stored, later calls return the cache without touching the parameter store.
            if (String.IsNullOrWhiteSpace(_MeiTuanTakeOutFlag))
            {
                t_bi_parameter paramstate;
                // The lookup is keyed by CommBusiness.GetSID() together with the flag's constant,
                // not by this class's own GetSID.
                paramstate = paramBusiness.GetParameter(CommBusiness.GetSID(), Constants.TakeOutMeiTuanFlag);
                // A missing parameter leaves the field blank, which the next step turns into "0".
                if (paramstate != null)
                {
                    this._MeiTuanTakeOutFlag = paramstate.value;
                }
            }
            // Blank becomes "0" and is kept, so a store with no saved flag reads as "0" from then
            // on; a saved value of " " also ends as "0".
            this._MeiTuanTakeOutFlag = String.IsNullOrWhiteSpace(_MeiTuanTakeOutFlag) ? "0" : _MeiTuanTakeOutFlag;
            return _MeiTuanTakeOutFlag;
        }



        /// <summary>
        /// 获取饿了么的开关状态
        /// </summary>
        /// <returns>
        /// 0 OK
        /// 1 已打烊 2 休息中
        /// </returns>
        public String GetElmFlag()
        {
            // Same caching as GetMeiTuanFlag, for _ElmTakeOutFlag: it is looked up only while
            // blank.
            if (String.IsNullOrWhiteSpace(_ElmTakeOutFlag))
            {
                t_bi_parameter paramstate;
                paramstate = paramBusiness.GetParameter(CommBusiness.GetSID(), Constants.TakeOutElmFlag);
                if (paramstate != null)
                {
                    this._ElmTakeOutFlag = paramstate.value;
                }
            }
            // Defaults a missing or blank value to "0" and keeps it, so the parameter is not read
            // again.
            this._ElmTakeOutFlag = String.IsNullOrWhiteSpace(_ElmTakeOutFlag) ? "0" : _ElmTakeOutFlag;
            return _ElmTakeOutFlag;
        }

        /// <summary>
        /// 获取门店ID
        /// </summary>
        /// <returns></returns>
        public String GetSID()
        {
            // Only null counts as not loaded: an empty saved value is cached as it is, while a
            // missing parameter keeps the field null, so every later call queries again.
            if (_TakeOutId == null)
            {
                t_bi_parameter param;
                param = paramBusiness.GetParameter(CommBusiness.GetSID(), Constants.TakeOutID);
                if (param != null)
                {
                    this._TakeOutId = param.value;
                }
            }

            // May return null or empty; GetTakeOutStatus checks for that before any request, while
            // the other service calls send it as it is.
            return _TakeOutId;
        }

        /// <summary>
        /// 获取门店密码
        /// </summary>
        /// <returns></returns>
        public String GetPWD()
        {
            // Loaded like GetSID: a missing parameter leaves null and is retried on the next call.
            if (_TakeOutPwd == null)
            {
                t_bi_parameter pwd;
                pwd = paramBusiness.GetParameter(CommBusiness.GetSID(), Constants.TakeOutPWD);
                if (pwd != null)
                {
                    this._TakeOutPwd = pwd.value;
                }
            }

            // The password goes into the header JSON of every service call below.
            return _TakeOutPwd;
        }

        /// <summary>
        /// 获取订单列表
        /// </summary>
        /// <returns></returns>
        public List<t_takeout_order_master_ModelDto> GetOrderList()
        {
            // Returns the list object itself, so GetTestData's refill and changes made through the
            // returned list are seen on both sides.
            return takeOutOrderList;
        }

        /// <summary>
        /// 加载测试数据
        /// </summary>
        public void GetTestData()
        {
            //清空原有列表
            takeOutOrderList.Clear();
            //模拟最新数据看看加载效果
            for (int i = 1; i <= 20; i++)
            {
                t_takeout_order_master_ModelDto tomaster;
                tomaster = new t_takeout_order_master_ModelDto();
                tomaster.customer = "测试顾客";
                tomaster.phonelist = "13800000000";
                tomaster.createtime = new DateTime(2021, 8, 9, 12, 25, 22);
                tomaster.orderview = "*******";
                // takeout = 1 puts every sample on the takeout side of GetStatusNums, so
                // GetStatusNums(0, 1) gives 15 and GetStatusNums(0, 0) gives 0.
                tomaster.takeout = 1;
                // Every sample starts at status 0; the checks below override it, leaving fifteen
                // of the twenty at 0 and one each at 1, 2, 4, 5 and 10.
                tomaster.orderstatus = 0;

                // i = 4 is set to 1 here and then to 4 further down, so only i = 2 ends with
                // status 1.
                if (i == 2 || i == 4)
                {
                    tomaster.orderstatus = 1;
                }

                if (i == 3)
                {
                    tomaster.orderstatus = 2;
                }

                if (i == 10)
                {
                    tomaster.orderstatus = 10;
                }

                if (i == 4)
                {
                    tomaster.orderstatus = 4;
                }

                if (i == 5)
                {
                    tomaster.orderstatus = 5;
                }

                // These amounts are fixed per order and are not derived from the detail lines,
                // which add up to 6 + 10 = 16.
                tomaster.amt = 15m;
                tomaster.rramt = 20m;
                tomaster.deliverfee = 3m;

                // Each order gets its own detail collection, so the two lines are not shared
                // between samples.
                tomaster.detail = new System.Collections.ObjectModel.ObservableCollection<t_takeout_order_detail_Model>();
                tomaster.detail.Add(new t_takeout_order_detail_Model() { code = "pb", name = "扒饭", qty = 2m, price = 3m, total = 6m });
                tomaster.detail.Add(new t_takeout_order_detail_Model() { code = "dz", name = "大纸", qty = 2m, price = 5m, total = 10m });
                // Appends to the list that GetOrderList returns, after the Clear above removed any
                // earlier orders.
                takeOutOrderList.Add(tomaster);
            }

        }

        /// <summary>
        /// 实时刷新指定状态的订单数量（现成跑外卖系统）
        /// </summary>
        /// <param name="status">状态</param>
        /// <param name="takeout">是否外卖订单 外卖订单就否则取消订单</param>
        public int GetStatusNums(Int32 status, Int32 takeout)
        {
            // Any nonzero takeout argument selects orders with takeout above 0, and zero selects
            // takeout exactly 0, so an order with a negative takeout is counted by neither branch.
            if (takeout != 0)
            {
                // With the sample data, status 1 matches only i = 2 and gives 1; status 0 gives
                // 15.
                return takeOutOrderList.Where(n => n.orderstatus == status && n.takeout > 0).Count();
            }
            else
            {
                return takeOutOrderList.Where(n => n.orderstatus == status && n.takeout == 0).Count();
            }
        }
        /// <summary>
        /// 获取饿了么登入成功后的同步URL
        /// </summary>
        /// <returns></returns>
        public String GetElmTokenFlag()
        {
            // Returns ElmTokenFlag unchanged, without loading or checking it; OpenStore treats the
            // value "1" as a bound platform.
            return ElmTokenFlag;
        }
        /// <summary>
        /// 获取美团登入成功后的同步URL
        /// </summary>
        /// <returns></returns>
        public String GetMeituanTokenFlag()
        {
            // Returns MeituanTokenFlag unchanged; like the other token flags, "1" counts as bound
            // in OpenStore.
            return MeituanTokenFlag;
        }
        /// <summary>
        /// 订单自动接收
        /// </summary>
        public Boolean GetOrderAutoGetFlag()
        {
            // The parameter is read only while the flag is null; a value assigned through the
            // public OrderAutoGetFlag setter skips the lookup, and ParamOrderAutoGetFlag then
            // stays unloaded.
            if (OrderAutoGetFlag == null)
            {
                // The record is kept in ParamOrderAutoGetFlag so SetOrderAutoGetFlag can change
                // and update the same record later.
                ParamOrderAutoGetFlag = paramBusiness.GetParameter(CommBusiness.GetSID(), Constants.TakeOutOrderAutoGetFlag, "1");
                if (ParamOrderAutoGetFlag != null)
                {
                    this.OrderAutoGetFlag = ParamOrderAutoGetFlag.value;
                }
            }
            // Blank or missing means auto-accept on: the value becomes "1" and is kept.
            this.OrderAutoGetFlag = String.IsNullOrWhiteSpace(OrderAutoGetFlag) ? "1" : OrderAutoGetFlag;
            // Only the exact string "1" gives true; "0", "true" or " 1" all give false.
            return OrderAutoGetFlag == "1" ? true : false;
        }

        /// <summary>
        /// 订单自动打印
        /// </summary>
        public Boolean GetOrderAutoPrintFlag()
        {
            // Same lazy load as GetOrderAutoGetFlag, keeping the record in ParamOrderAutoPrintFlag
            // for SetOrderAutoPrintFlag.
            if (OrderAutoPrintFlag == null)
            {
                ParamOrderAutoPrintFlag = paramBusiness.GetParameter(CommBusiness.GetSID(), Constants.TakeOutOrderAutoPrintFlag, "1");
                if (ParamOrderAutoPrintFlag != null)
                {
                    this.OrderAutoPrintFlag = ParamOrderAutoPrintFlag.value;
                }
            }
            // Blank or missing means auto-print on, stored as "1".
            this.OrderAutoPrintFlag = String.IsNullOrWhiteSpace(OrderAutoPrintFlag) ? "1" : OrderAutoPrintFlag;
            // True only for the exact string "1".
            return OrderAutoPrintFlag == "1" ? true : false;
        }

        /// <summary>
        /// 设置订单自动接收标记
        /// </summary>
        /// <param name="flag"></param>
        public void SetOrderAutoGetFlag(String flag)
        {
            // Needs ParamOrderAutoGetFlag to be loaded, so GetOrderAutoGetFlag must have run and
            // found a record first. The flag is stored as given, so passing "true" makes
            // GetOrderAutoGetFlag return false afterwards.
            OrderAutoGetFlag = flag;
            ParamOrderAutoGetFlag.value = flag;
            // The cached string and the record are changed before the record is handed to
            // UpdateParameter.
            paramBusiness.UpdateParameter(ParamOrderAutoGetFlag);
        }

        /// <summary>
        /// 设置订单自动打印标记
        /// </summary>
        /// <param name="flag"></param>
        public void SetOrderAutoPrintFlag(String flag)
        {
            // Same order and precondition as SetOrderAutoGetFlag: GetOrderAutoPrintFlag must have
            // loaded ParamOrderAutoPrintFlag first.
            OrderAutoPrintFlag = flag;
            ParamOrderAutoPrintFlag.value = flag;
            paramBusiness.UpdateParameter(ParamOrderAutoPrintFlag);
        }

        /// <summary>
        /// 获取门店状态
        /// </summary>
        public BusunessResult GetTakeOutStatus()
        {
            // Stops before any request when the takeout store id is null or blank, and returns
            // failure with that message.
            if (String.IsNullOrWhiteSpace(GetSID()))
            {
                return new BusunessResult(false, "门店ID为空");
            }
            bool success = false;
            String msg = "";
            // Stays 0 unless a successful reply reports at least one channel as "1"; 0 is also
            // what every failure returns.
            int server_flag = 0;
            try
            {
                // Serializes to {"service_code":0,"sid":...,"pwd":...}; GetSID and GetPWD are
                // served from their cache here.
                var header = JsonConvert.SerializeObject(
                    new Dictionary<String, Object>
                    {
                        { "service_code",0 },
                        { "sid",GetSID() },
                        { "pwd",GetPWD() }
                    });


                // The request carries a single form field named header; keys and values come from
                // the same dictionary, so their order matches.
                Dictionary<string, string> strArray = new Dictionary<string, string>
                {
                    { "header", header }
                };
                string[] keys = strArray.Keys.ToArray();
                string[] values = strArray.Values.ToArray();

                string url = Constants.TakeOutURI + "api/GetTakeOutStatus.rs";
                Log4NetService.NotesToFile("开始获取营业状态");
                // The 100 is passed straight to HttpUtils.request; the raw reply is logged before
                // it is parsed.
                String res = HttpUtils.request(url, keys, values, 100);
                Log4NetService.NotesToFile("营业状态获取结束" + res);
                // An empty reply leaves success false and msg empty, so the caller gets a failure
                // with no message.
                if (!String.IsNullOrWhiteSpace(res))
                {
                    // A reply that is not a JSON object fails the cast and lands in the catch,
                    // with the exception message as msg.
                    JObject out_ = (JObject)JsonConvert.DeserializeObject(res, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccessOne(out_))
                    {
                        success = true;
                        // record's content is turned into text and parsed again as its own object;
                        // a missing or blank record keeps success true with server_flag 0.
                        if (out_["record"] != null && !String.IsNullOrWhiteSpace(out_["record"].ToString())) {
                            JObject record = (JObject)JsonConvert.DeserializeObject(out_["record"].ToString(), ClientSynBusiness.JsonSeriSetting);
                            // Any one of the four values equal to "1" sets server_flag to 1; for
                            // example, TakeOut "0" and ElmTakeOut "1" gives 1. If a key reached in
                            // this check is absent, ToString throws, the catch sets msg, and
                            // success stays true with server_flag 0.
                            if(record["TakeOut"].ToString() == "1" ||
                                record["JddjTakeOut"].ToString() == "1" ||
                                record["MeituanTakeOut"].ToString() == "1" ||
                                record["ElmTakeOut"].ToString() == "1")
                            {
                                server_flag = 1;
                            }
                        }
                    }
                    else
                    {
                        // On a failed reply the service's summary becomes the message; a reply
                        // without summary throws here, and the exception message is used instead.
                        msg = out_["summary"].ToString();
                    }
                }

            }
            catch (Exception e)
            {
                // Network, parse and key errors all end here; success keeps whatever value it held
                // when the exception was thrown.
                msg = e.Message;

                Log4NetService.NotesToFile("Error " + e.ToString());
            }
            // server_flag travels as the third value of the result, next to success and msg.
            return new BusunessResult(success, msg, server_flag);
        }

        /// <summary>
        /// 开店
        /// </summary>
        /// <returns></returns>
        public BusunessResult OpenStore()
        {
            bool success = false;
            String msg = "";
            // Refuses to call the service unless at least one of ElmTokenFlag, MeituanTokenFlag or
            // JDDJTokenFlag equals "1". The store id is not checked here, unlike in
            // GetTakeOutStatus.
            if (ElmTokenFlag != "1" && MeituanTokenFlag != "1" && JDDJTokenFlag != "1")
            {
                return new BusunessResult(false, "您还未绑定美团，饿了么和京东到家外卖平台~");
            }
            try
            {
                // Same header as GetTakeOutStatus; only the endpoint path differs.
                var header = JsonConvert.SerializeObject(
                    new Dictionary<String, Object>
                    {
                        { "service_code",0 },
                        { "sid",GetSID() },
                        { "pwd",GetPWD() }
                    });


                Dictionary<string, string> strArray = new Dictionary<string, string>
                {
                    { "header", header }
                };
                string[] keys = strArray.Keys.ToArray();
                string[] values = strArray.Values.ToArray();

                string url = Constants.TakeOutURI + "api/OpenStore.rs";

                Log4NetService.NotesToFile("开始门店开店");
                // The reply is handled as in GetTakeOutStatus: an empty reply gives failure with
                // no message, and a failed reply gives its summary.
                String res = HttpUtils.request(url, keys, values, 100);
                Log4NetService.NotesToFile("门店开店结束" + res);
                if (!String.IsNullOrWhiteSpace(res))
                {
                    JObject out_ = (JObject)JsonConvert.DeserializeObject(res, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccessOne(out_))
                    {
                        // Success only reports the service's answer; no local open flag is changed
                        // here.
                        success = true;
                    }
                    else
                    {
                        msg = out_["summary"].ToString();
                    }
                }

            }
            catch (Exception e)
            {
                msg = e.Message;

                Log4NetService.NotesToFile("开店Error " + e.ToString());
            }
            return new BusunessResult(success, msg);
        }

        /// <summary>
        /// 关店
        /// </summary>
        /// <returns></returns>
        public BusunessResult CloseStore()
        {
            // Unlike OpenStore, closing needs no bound platform and sends the request even when
            // the store id is null.
            bool success = false;
            String msg = "";
            try
            {
                var header = JsonConvert.SerializeObject(
                    new Dictionary<String, Object>
                    {
                        { "service_code",0 },
                        { "sid",GetSID() },
                        { "pwd",GetPWD() }
                    });


                Dictionary<string, string> strArray = new Dictionary<string, string>
                {
                    { "header", header }
                };
                string[] keys = strArray.Keys.ToArray();
                string[] values = strArray.Values.ToArray();

                // Same header and reply handling as OpenStore; only the endpoint differs.
                string url = Constants.TakeOutURI + "api/CloseStore.rs";

                Log4NetService.NotesToFile("开始门店关店");
                String res = HttpUtils.request(url, keys, values, 100);
                Log4NetService.NotesToFile("门店关店结束" + res);
                if (!String.IsNullOrWhiteSpace(res))
                {
                    JObject out_ = (JObject)JsonConvert.DeserializeObject(res, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccessOne(out_))
                    {
                        success = true;
                    }
                    else
                    {
                        msg = out_["summary"].ToString();
                    }
                }

            }
            catch (Exception e)
            {
                msg = e.Message;

                // The error is logged, and the caller receives the exception message with success
                // false.
                Log4NetService.NotesToFile("Error " + e.ToString());
            }
            return new BusunessResult(success, msg);
        }

        /// <summary>
        /// 饿了么签约
        /// </summary>
        /// <returns></returns>
        public BusunessResult ElmSign()
        {
            // Asks the service for a sign-up address and, on success, opens it through
            // OpenSignPage.
            bool success = false;
            String msg = "";
            try
            {
                var header = JsonConvert.SerializeObject(
                    new Dictionary<String, Object>
                    {
                        { "service_code",0 },
                        { "sid",GetSID() },
                        { "pwd",GetPWD() }
                    });


                Dictionary<string, string> strArray = new Dictionary<string, string>
                {
                    { "header", header }
                };
                string[] keys = strArray.Keys.ToArray();
                string[] values = strArray.Values.ToArray();

                string url = Constants.TakeOutURI + "api/Get_Elm_Sign.rs";

                Log4NetService.NotesToFile("开始门店授权");
                String res = HttpUtils.request(url, keys, values, 100);
                Log4NetService.NotesToFile("门店授权结束" + res);
                if (!String.IsNullOrWhiteSpace(res))
                {
                    JObject out_ = (JObject)JsonConvert.DeserializeObject(res, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccessOne(out_))
                    {
                        success = true;
                        // Success does not need a url: without one nothing opens, and the result
                        // is still true.
                        if (out_["url"] != null && !String.IsNullOrWhiteSpace(out_["url"].ToString()))
                        {
                            // The page opens only after a successful reply, and OpenSignPage
                            // filters the address first.
                            OpenSignPage(out_["url"].ToString());
                        }
                    }
                    else
                    {
                        msg = out_["summary"].ToString();
                    }
                }

            }
            catch (Exception e)
            {
                msg = e.Message;

                Log4NetService.NotesToFile("签约Error " + e.ToString());
            }
            return new BusunessResult(success, msg);
        }

        /// <summary>
        /// 美团签约
        /// </summary>
        /// <returns></returns>
        public BusunessResult MeituanSign()
        {
            // Same flow as ElmSign; only the endpoint path differs.
            bool success = false;
            String msg = "";
            try
            {
                var header = JsonConvert.SerializeObject(
                    new Dictionary<String, Object>
                    {
                        { "service_code",0 },
                        { "sid",GetSID() },
                        { "pwd",GetPWD() }
                    });


                Dictionary<string, string> strArray = new Dictionary<string, string>
                {
                    { "header", header }
                };
                string[] keys = strArray.Keys.ToArray();
                string[] values = strArray.Values.ToArray();

                string url = Constants.TakeOutURI + "api/Get_Meituan_Sign.rs";

                Log4NetService.NotesToFile("开始门店授权");
                String res = HttpUtils.request(url, keys, values, 100);
                Log4NetService.NotesToFile("门店授权结束" + res);
                if (!String.IsNullOrWhiteSpace(res))
                {
                    JObject out_ = (JObject)JsonConvert.DeserializeObject(res, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccessOne(out_))
                    {
                        success = true;
                        // A missing or blank url leaves success true with nothing opened.
                        if (out_["url"] != null && !String.IsNullOrWhiteSpace(out_["url"].ToString()))
                        {
                            OpenSignPage(out_["url"].ToString());
                        }
                    }
                    else
                    {
                        msg = out_["summary"].ToString();
                    }
                }

            }
            catch (Exception e)
            {
                msg = e.Message;

                Log4NetService.NotesToFile("签约Error " + e.ToString());
            }
            return new BusunessResult(success, msg);
        }

        /// <summary>
        /// 在浏览器中打开签约页面（仅限 http/https 地址）
        /// </summary>
        /// <param name="url"></param>
        private static void OpenSignPage(String url)
        {
            Uri uri;
            // Only absolute http or https addresses are started; anything else, such as a relative
            // path or a file: address, is only logged.
            if (Uri.TryCreate(url, UriKind.Absolute, out uri) &&
                (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps))
            {
                // Process.Start with an address hands it to the shell, which opens it in the
                // default handler; AbsoluteUri passes the parsed, normalized form.
                System.Diagnostics.Process.Start(uri.AbsoluteUri);
            }
            else
            {
                // The sign-up call still reports success when its address is rejected here; only
                // this log line records it.
                Log4NetService.NotesToFile("签约地址无效 " + url);
            }
        }
    }
}
