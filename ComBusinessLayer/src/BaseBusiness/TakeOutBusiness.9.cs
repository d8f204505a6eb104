/*
 * Holds the take-out settings and store actions of this partial class. Each setting getter reads a
 * parameter through EaViolyrGIW, caches it in a field and, for most flags, replaces a blank value
 * with a default. The order list kept in X9bioypMEVa is returned as is and counted by status. The
 * status, open, close and two sign-in actions all post the same form body: a single "json" field
 * carrying flag 0 with the cached sid and pwd. They post it to a URI assembled from Constants and
 * turn the reply into a BusunessResult. The two auto flag setters write through the parameter rows
 * loaded by their getters, so each getter has to run before its setter.
 */
using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer.IWebApiBusiness;
using ComBusinessLayer.WebApiBusiness;
using Models;
using Models.ClientModels;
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
    public partial class TakeOutBusiness : ITakeOutBusiness
    {
        private string _orderAutoGetFlag;
        private string _orderAutoPrintFlag;
        /// <summary>
        /// Parameter rows kept from the first read, so the setters can change the value and hand
        /// the same row back to UpdateParameter.
        /// </summary>
        private t_bi_parameter _orderAutoGetParameter;
        private t_bi_parameter _orderAutoPrintParameter;
        /// <summary>
        /// _sid and _pwd are reloaded only while null. A stored empty string is therefore cached as
        /// empty and not read again, while a missing parameter row keeps the field null and repeats
        /// the lookup on every call.
        /// </summary>
        private string _sid;
        private string _pwd;
        private string _meituanFlag;
        private string _elmFlag;
        private string _elmTokenFlag;

        /// <summary>
        /// Raw string form of the auto-get setting; GetOrderAutoGetFlag turns it into a bool and
        /// SetOrderAutoGetFlag writes it.
        /// </summary>
        public string OrderAutoGetFlag
        {
            get
            {
                return _orderAutoGetFlag;
            }
            set
            {
                _orderAutoGetFlag = value;
            }
        }

        private BackgroundWorker worker;
        private bool fflag = false;
        /// <summary>
        /// 获取美团操作标志
        /// </summary>
        /// <returns></returns>
        public string GetMeiTuanFlag()
        {
            // A blank cache triggers the lookup. Because the line after the block replaces blank
            // with "0", the field is never blank after the first call, so the parameter is read at
            // most once per instance.
            if (string.IsNullOrWhiteSpace(_meituanFlag))
            {
                t_bi_parameter tpm = EaViolyrGIW.GetParameter(CommBusiness.GetSID(), Constants.TakeOutMeiTuanFlag, "");
                if (tpm != null)
                {
                    _meituanFlag = tpm.value;
                }
            }
            _meituanFlag = string.IsNullOrWhiteSpace(_meituanFlag) ? "0" : _meituanFlag;
            return _meituanFlag;

        }
        /// <summary>
        /// 获取饿了么操作标志
        /// </summary>
        /// <returns></returns>
        public string GetElmFlag()
        {
            // Same caching as GetMeiTuanFlag: look up while blank, then default to "0", so later
            // calls return the cached value without a lookup.
            if (string.IsNullOrWhiteSpace(_elmFlag))
            {
                t_bi_parameter tpm = EaViolyrGIW.GetParameter(CommBusiness.GetSID(), Constants.TakeOutElmFlag, "");
                if (tpm != null)
                {
                    _elmFlag = tpm.value;
                }
            }
            _elmFlag = string.IsNullOrWhiteSpace(_elmFlag) ? "0" : _elmFlag;
            return _elmFlag;
        }

        public string GetSID()
        {
            // Returns null when no parameter row exists; GetTakeOutStatus treats null or blank as
            // the store not having take-out enabled.
            if (_sid==null)
            {
                t_bi_parameter tpm = EaViolyrGIW.GetParameter(CommBusiness.GetSID(), Constants.TakeOutID, "");
                if (tpm != null)
                {
                    _sid = tpm.value;
                }
            }
            return _sid;
        }
        public string GetPWD()
        {
            if (_pwd==null)
            {
                t_bi_parameter tpm = EaViolyrGIW.GetParameter(CommBusiness.GetSID(), Constants.TakeOutPWD, "");
                if (tpm != null)
                {
                    _pwd = tpm.value;
                }
            }
            return _pwd;
        }
        /// <summary>
        /// 获取外卖订单列表
        /// </summary>
        /// <returns></returns>
        public List<t_takeout_order_master_ModelDto> GetOrderList()
        {
            // Returns the list object held in X9bioypMEVa, so callers see the rows GetTestData
            // writes and any change a caller makes lands in the same list.
            return X9bioypMEVa;
        }

        public void GetTestData()
        {
            // Clears existing rows first, so repeated calls always leave exactly 20 sample orders.
            this.X9bioypMEVa.Clear();
            for (int i = 1; i <= 20; i++)
            {
                t_takeout_order_master_ModelDto t = new t_takeout_order_master_ModelDto()
                {
                    customer = "张三",
                    phonelist = "13800000000",
                    createtime = new DateTime(2021, 8, 9, 12, 25, 22),
                    orderview = "1212组装席梦思4573  自制原味2个",
                    takeout = 1,
                    orderstatus = 0,
                    
                };
                // Later checks override earlier ones: i=4 is set to 1 and then to 4. The 20 rows
                // therefore end with one row each at status 1 (i=2), 2, 4, 5 and 10, and status 0
                // for the other 15.
                if (i == 2 || i == 4)
                {
                    t.orderstatus = 1;
                }
                if (i == 3)
                {
                    t.orderstatus = 2;
                }
                if(i == 10)
                {
                    t.orderstatus = 10;
                }
                if(i==4)
                {
                    t.orderstatus = 4;
                }
                if (i==5)
                {
                    t.orderstatus = 5;
                }
                // Amounts are the same on every row; each detail total is qty times price, 2×3=6
                // and 2×5=10.
                t.amt = 15;
                t.rramt = 20;
                t.deliverfee = 3;
                t.detail = new System.Collections.ObjectModel.ObservableCollection<t_takeout_order_detail_Model>();
                t.detail.Add(new t_takeout_order_detail_Model() { code = "2311",name="11组装席梦思4573",qty=2,price=3,total=6 });
                t.detail.Add(new t_takeout_order_detail_Model() { code = "2313", name = "9自制原味", qty = 2, price = 5, total = 10 });

                this.X9bioypMEVa.Add(t);
            }
        }

        public int GetStatusNums(int status,int takeout)
        {
            // A takeout of 0 counts every platform; any other value also filters on takeout. With
            // the sample data (all takeout 1), GetStatusNums(0, 0) and GetStatusNums(0, 1) both
            // return 15.
            if (takeout!=0)
            {
                return X9bioypMEVa.Where(record => record.orderstatus == status && record.takeout == takeout).Count();
            }
            return X9bioypMEVa.Where(record => record.orderstatus == status).Count();
        }

        public string GetElmTokenFlag()
        {
            // Returns token flags held elsewhere in this class; OpenStore compares them with "1".
            return this.ElmTokenFlag;
        }

        public string GetMeituanTokenFlag()
        {
            return this.MeituanTokenFlag;
        }

        public bool GetOrderAutoGetFlag()
        {
            // Only a null cache triggers the lookup. If the lookup returns no row,
            // _orderAutoGetParameter stays null and the flag falls back to "0" below.
            if (OrderAutoGetFlag == null)
            {
                _orderAutoGetParameter = EaViolyrGIW.GetParameter(CommBusiness.GetSID(), Constants.TakeOutOrderAutoGetFlag, "0");
                if (_orderAutoGetParameter != null)
                {
                    OrderAutoGetFlag = _orderAutoGetParameter.value;
                }
            }
            OrderAutoGetFlag = string.IsNullOrWhiteSpace(OrderAutoGetFlag) ? "0" : OrderAutoGetFlag;
            // Only the exact string "1" switches auto-get on; any other stored value reads as off.
            if (OrderAutoGetFlag != "1")
            {
                return false;
            }
            return true;
        }

        public bool GetOrderAutoPrintFlag()
        {
            // Same pattern as auto-get, but a blank value defaults to "1". Auto print is therefore
            // on unless a stored value other than "1" exists.
            if (_orderAutoPrintFlag == null)
            {
                _orderAutoPrintParameter = EaViolyrGIW.GetParameter(CommBusiness.GetSID(), Constants.TakeOutOrderAutoPrintFlag, "1");
				if (_orderAutoPrintParameter != null)
                {
                    _orderAutoPrintFlag = _orderAutoPrintParameter.value;
                }
            }
            _orderAutoPrintFlag = string.IsNullOrWhiteSpace(_orderAutoPrintFlag) ? "1" : _orderAutoPrintFlag;
            if (_orderAutoPrintFlag != "1")
            {
                return false;
            }
            return true;
        }

        public void SetOrderAutoGetFlag(string flag)
        {
            // Updates the cache, then the loaded row, then persists it. This needs the row set by
            // GetOrderAutoGetFlag, so that getter must have run first.
            OrderAutoGetFlag = flag;
            _orderAutoGetParameter.value = flag;
            EaViolyrGIW.UpdateParameter(_orderAutoGetParameter);
        }

        public void SetOrderAutoPrintFlag(string flag)
        {
            // Needs _orderAutoPrintParameter loaded by GetOrderAutoPrintFlag; the cached flag and
            // the stored row are kept equal.
            _orderAutoPrintFlag = flag;
            _orderAutoPrintParameter.value = flag;
            EaViolyrGIW.UpdateParameter(_orderAutoPrintParameter);
        }

        public BusunessResult GetTakeOutStatus()
        {
            // A missing or blank store id returns before any HTTP call is made.
            if (string.IsNullOrWhiteSpace(GetSID()))
            {
                return new BusunessResult(false, "未开通门店外卖服务！");
            }
            Boolean result = false;
            String msg = "";
            int flag = 0;
            try
            {
                // Request body is JSON of the form {"flag":0,"sid":...,"pwd":...}. The sid and pwd
                // come from the cached getters, so they reflect the first values loaded.
                Dictionary<String, Object> req = new Dictionary<string, object>();
                req.Add("flag", 0);
                req.Add("sid", GetSID());
                req.Add("pwd", GetPWD());

                String reqS = Newtonsoft.Json.JsonConvert.SerializeObject(req);
                // The form has one field named "json" whose value is the serialized body. The key
                // and value arrays are taken from the same one-entry dictionary, so they stay in
                // matching order.
                Dictionary<String, String> nvc = new Dictionary<string, string> { { "json", reqS } };
                String[] keysStrings = nvc.Keys.ToArray();
                String[] valueStrings = nvc.Values.ToArray();
                string uri = Constants.TakeOutURI + Constants.TakeOutBaseUri + Constants.TakeOutStatus;
                Log4NetService.NotesToFile("get内容 start connect");
                String mRespondStr = HttpUtils.request(uri, keysStrings, valueStrings, 100);

                Log4NetService.NotesToFile("get内容 " + mRespondStr);
                // An empty reply leaves result false and msg empty.
                if (!string.IsNullOrWhiteSpace(mRespondStr))
                {
                    JObject oj = (Newtonsoft.Json.Linq.JObject)JsonConvert.DeserializeObject(mRespondStr, ClientSynBusiness.JsonSeriSetting);
                    // isSuccessOne decides success; on failure the server's errmsg becomes the
                    // returned message.
                    if (ClientSynBusiness.isSuccessOne(oj))
                    {
                        result =true;
                        // The "result" field is itself JSON text and is parsed a second time. The
                        // flag becomes 1 when any checked entry equals "2", evaluated left to
                        // right with short-circuit; for example, "1":"0" with "ElmSTS":"2" gives
                        // flag 1.
                        if (oj["result"] != null && !string.IsNullOrWhiteSpace(oj["result"].ToString()))
                        {
                            JObject json = (Newtonsoft.Json.Linq.JObject)JsonConvert.DeserializeObject(oj["result"].ToString(), ClientSynBusiness.JsonSeriSetting);
                            if((string)json["1"]=="2" || json["ElmSTS"].ToString() == "2" || json["MtSTS"].ToString() == "2"|| json["JDDJSTS"].ToString() == "2")
                            {
                                flag = 1;
                            }
                        }
                    }
                    else
                    {
                        msg = oj["errmsg"].ToString();
                    }
                }
            }
            catch (Exception e)
            {
                // Any exception, including a parse error or a missing key, becomes the message.
                // result keeps whatever value it held when the exception occurred.
                msg = e.Message;
                Log4NetService.NotesToFile("保存企业出错：" + e.ToString());
            }

            // The third argument carries the status flag: 0 by default, 1 when any checked
            // platform status reads "2".
            return new BusunessResult(result, msg,flag);
        }

        public BusunessResult OpenStore()
        {
            Boolean result = false;
            String msg = "";
            // Opening is refused unless at least one of the three platform token flags is exactly
            // "1".
            if (this.ElmTokenFlag != "1" && this.MeituanTokenFlag != "1" && this.JDDJTokenFlag != "1")
            {
                return new BusunessResult(false, "至少需要开通门店一种授权才能进行外卖配置");
            }
            try
            {
                Dictionary<String, Object> req = new Dictionary<string, object>();
                req.Add("flag", 0);
                req.Add("sid", GetSID());
                req.Add("pwd", GetPWD());

                String reqS = Newtonsoft.Json.JsonConvert.SerializeObject(req);
                Dictionary<String, String> nvc = new Dictionary<string, string> { { "json", reqS } };
                String[] keysStrings = nvc.Keys.ToArray();
                String[] valueStrings = nvc.Values.ToArray();
                // Same request body as GetTakeOutStatus; only the endpoint constant differs, and
                // any result payload in the reply is not read.
                string uri = Constants.TakeOutURI + Constants.TakeOutBaseUri + Constants.TakeOutOpen;
                Log4NetService.NotesToFile("get内容 start connect");
                String mRespondStr = HttpUtils.request(uri, keysStrings, valueStrings, 100);

                Log4NetService.NotesToFile("get内容 " + mRespondStr);
                if (!string.IsNullOrWhiteSpace(mRespondStr))
                {
                    JObject oj = (Newtonsoft.Json.Linq.JObject)JsonConvert.DeserializeObject(mRespondStr, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccessOne(oj))
                    {
                        result = true;
                    }
                    else
                    {
                        msg = oj["errmsg"].ToString();
                    }
                }
            }
            catch (Exception e)
            {
                msg = e.Message;
                Log4NetService.NotesToFile("保存企业出错：" + e.ToString());
            }

            return new BusunessResult(result, msg);
        }

        public BusunessResult CloseStore()
        {
            Boolean result = false;
            String msg = "";
            // Unlike OpenStore, closing does not check any token flags first; the request
            // otherwise matches OpenStore with the close endpoint.
            try
            {
                Dictionary<String, Object> req = new Dictionary<string, object>();
                req.Add("flag", 0);
                req.Add("sid", GetSID());
                req.Add("pwd", GetPWD());

                String reqS = Newtonsoft.Json.JsonConvert.SerializeObject(req);
                Dictionary<String, String> nvc = new Dictionary<string, string> { { "json", reqS } };
                String[] keysStrings = nvc.Keys.ToArray();
                String[] valueStrings = nvc.Values.ToArray();
                string uri = Constants.TakeOutURI + Constants.TakeOutBaseUri + Constants.TakeOutClose;
                Log4NetService.NotesToFile("get内容 start connect");
                String mRespondStr = HttpUtils.request(uri, keysStrings, valueStrings, 100);

                Log4NetService.NotesToFile("get内容 " + mRespondStr);
                if (!string.IsNullOrWhiteSpace(mRespondStr))
                {
                    JObject oj = (Newtonsoft.Json.Linq.JObject)JsonConvert.DeserializeObject(mRespondStr, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccessOne(oj))
                    {
                        result = true;
                    }
                    else
                    {
                        msg = oj["errmsg"].ToString();
                    }
                }
            }
            catch (Exception e)
            {
                msg = e.Message;
                Log4NetService.NotesToFile("保存企业出错：" + e.ToString());
            }

            return new BusunessResult(result, msg);
        }

        public BusunessResult ElmSign()
        {
            Boolean result = false;
            String msg = "";
            try
            {
                Dictionary<String, Object> req = new Dictionary<string, object>();
                req.Add("flag", 0);
                req.Add("sid", GetSID());
                req.Add("pwd", GetPWD());

                String reqS = Newtonsoft.Json.JsonConvert.SerializeObject(req);
                Dictionary<String, String> nvc = new Dictionary<string, string> { { "json", reqS } };
                String[] keysStrings = nvc.Keys.ToArray();
                String[] valueStrings = nvc.Values.ToArray();
                string uri = Constants.TakeOutURI + Constants.TakeOutBaseUri + Constants.TakeOutBDElm;
                Log4NetService.NotesToFile("上传饿了么token内容 ");
                String mRespondStr = HttpUtils.request(uri, keysStrings, valueStrings, 100);

                Log4NetService.NotesToFile("上传饿了么token返回内容 " + mRespondStr);
                if (!string.IsNullOrWhiteSpace(mRespondStr))
                {
                    JObject oj = (Newtonsoft.Json.Linq.JObject)JsonConvert.DeserializeObject(mRespondStr, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccessOne(oj))
                    {
                        // Success is reported even when no address comes back or the address is
                        // rejected by OpenAuthorizationPage.
                        result = true;
                        if (oj["result"] !=null && !string.IsNullOrWhiteSpace(oj["result"].ToString()))
                        {
                            // The reply's result field is taken as the authorization address and
                            // handed on to be opened.
                            OpenAuthorizationPage(oj["result"].ToString());
                        }

                    }
                    else
                    {
                        msg = oj["errmsg"].ToString();
                    }
                }
            }
            catch (Exception e)
            {
                msg = e.Message;
                Log4NetService.NotesToFile("保存企业出错：" + e.ToString());
            }

            return new BusunessResult(result, msg);
        }

        public BusunessResult MeituanSign()
        {
            Boolean result = false;
            String msg = "";
            try
            {
                Dictionary<String, Object> req = new Dictionary<string, object>();
                req.Add("flag", 0);
                req.Add("sid", GetSID());
                req.Add("pwd", GetPWD());

                String reqS = Newtonsoft.Json.JsonConvert.SerializeObject(req);
                Dictionary<String, String> nvc = new Dictionary<string, string> { { "json", reqS } };
                String[] keysStrings = nvc.Keys.ToArray();
                String[] valueStrings = nvc.Values.ToArray();
                string uri = Constants.TakeOutURI + Constants.TakeOutBaseUri + Constants.TakeOutBDMt;
                Log4NetService.NotesToFile("get内容 start connect");
                String mRespondStr = HttpUtils.request(uri, keysStrings, valueStrings, 100);

                Log4NetService.NotesToFile("get内容 " + mRespondStr);
                if (!string.IsNullOrWhiteSpace(mRespondStr))
                {
                    JObject oj = (Newtonsoft.Json.Linq.JObject)JsonConvert.DeserializeObject(mRespondStr, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccessOne(oj))
                    {
                        // Same flow as ElmSign with the Meituan endpoint: a successful reply may
                        // carry an address that is passed to OpenAuthorizationPage.
                        result = true;
                        if (oj["result"] != null && !string.IsNullOrWhiteSpace(oj["result"].ToString()))
                        {
                            OpenAuthorizationPage(oj["result"].ToString());
                        }
                    }
                    else
                    {
                        msg = oj["errmsg"].ToString();
                    }
                }
            }
            catch (Exception e)
            {
                msg = e.Message;
                Log4NetService.NotesToFile("保存企业出错：" + e.ToString());
            }

            return new BusunessResult(result, msg);
        }

        private static void OpenAuthorizationPage(string url)
        {
            Uri target;
            // Trims the text and accepts only an absolute http or https URI. Anything else, such
            // as a relative path or another scheme, is logged instead of launched.
            if (Uri.TryCreate(url.Trim(), UriKind.Absolute, out target)
                && (target.Scheme == Uri.UriSchemeHttp || target.Scheme == Uri.UriSchemeHttps))
            {
                // Passes the normalized AbsoluteUri, not the raw text, to Process.Start.
                Process.Start(target.AbsoluteUri);
            }
            else
            {
                Log4NetService.NotesToFile("授权地址无效：" + url);
            }
        }
    }
}
