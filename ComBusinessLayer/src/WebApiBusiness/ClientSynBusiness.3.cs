/*
 * Sends signed form requests to a remote business API and wraps the replies in small result
 * helpers. Every call goes through ZMHttpRequest, which uses CompleteRequestPara to copy the
 * caller's parameters, add device, session and time fields, and sign them with an HMAC. It then
 * checks online and server status, logs the traffic and handles a rejected-key reply by retrying
 * once. On a WebException it can poll QuerySynResult for a stored outcome. ZMHttpRequestLoading
 * runs the same call on a background worker behind a wait dialog. The remaining methods build
 * endpoint-specific parameter sets and read the JSON "result", "msg" and "content" fields out of
 * the reply.
 */
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer.IWebApiBusiness;
using GalaSoft.MvvmLight.Messaging;
using Models.ClientModels;
using Models.DBModels;
using Models.DtoModels;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SeviceLayer;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Threading;

namespace ComBusinessLayer.WebApiBusiness
{
    public static class ClientSynBusiness
    {
        #region ClientSyn
        /// <summary>
        /// Set only when ZMHttpRequest reaches its final return, so offline early returns and
        /// thrown requests leave it unchanged. Until the first such call it holds the class
        /// initialization time.
        /// </summary>
        public static DateTime LastZMHttpRequestTime = DateTime.Now;
        /// <summary>
        /// Stays null until the first ZMHttpRequest runs InitJsonSeriSetting; methods that pass it
        /// to DeserializeObject do so only after such a call.
        /// </summary>
        public static JsonSerializerSettings JsonSeriSetting = null;
        private static string GetSignKey()
        {
            return "YOUR_SIGN_KEY";
        }

        /// <summary>
        /// Sorts the pairs by key with the default string comparer and joins them as key=value with
        /// no separator between pairs. For example {b:"2", a:"1"} gives "a=1b=2". The same set of
        /// pairs therefore gives the same text whatever order the dictionary was filled in.
        /// </summary>
        private static string BuildSignContent(Dictionary<string, string> dic)
        {
            var vDic = dic.OrderBy(objDic => objDic.Key);
            StringBuilder sb = new StringBuilder();
            foreach (KeyValuePair<string, string> item in vDic)
            {
                sb.Append(item.Key + "=" + item.Value);
            }
            return sb.ToString();
        }

        /// <summary>
        /// Returns the HMAC-MD5 of the UTF-8 content as uppercase hex. The 16-byte hash becomes 32
        /// characters, two per byte because of the "X2" format.
        /// </summary>
        private static string ComputeHmac(string key, string content)
        {
            HMACMD5 hmac = new HMACMD5(Encoding.UTF8.GetBytes(key));
            byte[] buffer = hmac.ComputeHash(Encoding.UTF8.GetBytes(content));
            var s = new StringBuilder();
            for (int i = 0; i < buffer.Length; i++)
            {
                s.Append(buffer[i].ToString("X2"));
            }
            hmac.Clear();
            return s.ToString();
        }

        /// <summary>
        /// Returns the raw response text, or a JSON object {"result":"","msg":...} when a check
        /// blocks the call, so callers' isSuccess reports false. Network errors are rethrown unless
        /// the URLPrint polling below recovers them. The timeout of 0 means "use the default" and
        /// is resolved further down.
        /// </summary>
        public static string ZMHttpRequest(string url, Dictionary<string, string> dicParam, int timeout = 0)
        {
            Dictionary<string, string> copyDic;
            string[] mNames, mValues;
            // Parameters are built before the checks so that copyDic exists for logging; dicParam
            // itself is never modified here.
            CompleteRequestPara(dicParam, out copyDic, out mNames, out mValues);
            //先判断是否在线，如果离线直接退出
            if (!CommBusiness.LocalConnectionStatus())
            {
                Dictionary<string, string> temp = new Dictionary<string, string>() { { "result", "" }, { "msg", Constants.OfflineExecutionWaning } };
                return JsonConvert.SerializeObject(temp);
            }
            // QuerySynResult and OnLineExceptionAdd calls skip the configured online flag, so
            // polling and exception reporting still run when the flag is off.
            if (!url.Contains("QuerySynResult") && !url.Contains("OnLineExceptionAdd") && CommBusiness.systemParam != null && !CommBusiness.systemParam.IsOnline)
            {
                Dictionary<string, string> temp = new Dictionary<string, string>() { { "result", "" }, { "msg", Constants.OfflineExecutionWaning } };
                return JsonConvert.SerializeObject(temp);
            }
            //更新列表接口不需要判断
            if (!url.Contains("QuerySynResult") && !url.Contains("GetServerAccounting") && ((IUpdateDataBusiness)new UpdateDataBusiness()).GetRabbitServerStatusFlag() == "0")
            {
                // Reached when the update-data layer reports its server status flag as "0".
                // QuerySynResult and GetServerAccounting calls are exempt from this check.
                Dictionary<string, string> temp = new Dictionary<string, string>() { { "result", "" }, { "msg", Constants.ServerStausWarning } };
                return JsonConvert.SerializeObject(temp);
            }
            var last = "";
            try
            {
                // LastIndexOf returns -1 when there is no slash, so Substring(0) yields the whole
                // URL. The value is only used as a label in log lines.
                last = url.Substring(url.LastIndexOf('/') + 1);
            }
            catch { }
            //log写入
            var IsLogInput = false;
            // Polling, version, file and exception-report endpoints are kept out of the
            // request/response log. The logged copy omits Trycnt and the "sig" field.
            if (!url.Contains("QuerySynResult")
                && !url.Contains("GetAppiVersion")
                && !url.Contains("GetAppLastVersion")
                && !url.Contains("GetSynQueryResultID")
                && !url.Contains("GetDatatoTxt")
                && !url.Contains("GetLocalList")
                && !url.Contains("uploadFile")
                && !url.Contains("OnLineExceptionAdd"))
            {
                IsLogInput = true;
                Log4NetService.NotesToFile("[request]:" + last + ":" + JsonConvert.SerializeObject(copyDic));
            }
            InitJsonSeriSetting();
            // A global HttpTimeOut other than 10 overrides whatever the caller passed. Otherwise a
            // caller timeout of 0 becomes 10. For example, HttpTimeOut=10 with timeout=30 gives
            // 30, and HttpTimeOut=20 gives 20 for every call.
            if (Constants.HttpTimeOut != 10)
            {
                timeout = Constants.HttpTimeOut;
            }
            else
                timeout = timeout == 0 ? 10 : timeout;
            string SynQueryResultID = "";
            // TryGetValue leaves the out string null when the key is absent, and the later
            // IsNullOrWhiteSpace checks treat that as "not supplied".
            dicParam.TryGetValue("SynQueryResultID", out SynQueryResultID);
            string URLPrint = "";
            dicParam.TryGetValue("URLPrint", out URLPrint);
            string res = "";
            try
            {

                res = HttpUtils.request(url, mNames, mValues, timeout);
                //新加防密钥过期代码
                if (!string.IsNullOrWhiteSpace(res))
                {
                    // A non-empty reply that is not a JSON object makes this cast throw. That
                    // lands in the general catch and is rethrown to the caller.
                    JObject obj = (JObject)JsonConvert.DeserializeObject(res);
                    //判断错误类型 
                    if (obj["result"] == null || obj["result"].ToString() == "SErrorSKey")
                    {
                        //刷新密钥
                        Messenger.Default.Send<string>("", "SKeyToExpire");
                        // After the SKeyToExpire message is sent, the parameters are rebuilt with
                        // a fresh timestamp, stoken and signature before the single retry. The
                        // second reply is not checked for the key error again.
                        CompleteRequestPara(dicParam, out copyDic, out mNames, out mValues);
                        res = HttpUtils.request(url, mNames, mValues, timeout);
                    }
                }
            }
            catch (WebException ex)
            {
                // Recovery is attempted only when the caller supplied URLPrint and this is not
                // itself a QuerySynResult call. That also stops QuerySynResult's own requests from
                // recursing into more polling.
                if (!url.Contains("QuerySynResult") && !string.IsNullOrWhiteSpace(URLPrint))
                {
                    //超时按Trycnt次数重试，每次间隔3秒
                    string Trycnt = "";
                    dicParam.TryGetValue("Trycnt", out Trycnt);
                    // Trycnt defaults to one attempt. A non-numeric value makes int.Parse throw a
                    // FormatException from inside this handler.
                    var cnt = (string.IsNullOrWhiteSpace(Trycnt))?1: int.Parse(Trycnt);
                    BusunessResult result = null;
                    for (int i = 1; i <= cnt; i++)
                    {
                        Log4NetService.NotesToFile("[QuerySynResult]:" + last + ",URLPrint=" + URLPrint + ",第" + i.ToString() + "次");
                        result = QuerySynResult(URLPrint);
                        if (result.Success)
                        {
                            break;
                        }
                        else
                        {
                            if (i < cnt)
                            {
                                // Waits 3 seconds between attempts but not after the last one, so
                                // Trycnt=3 polls at most three times over about 6 seconds of
                                // sleep.
                                Thread.Sleep(3000);
                            }
                        }
                    }
                    if (result != null && result.Success)
                    {
                        // The recovered response is the QuerySynResult reply text itself, not a
                        // reply from the original endpoint.
                        res = result.Message;
                        Log4NetService.NotesToFile("[QuerySynResult]:" + last + ",URLPrint=" + URLPrint + ",最终结果" + res);
                    }
                    else
                    {
                        Log4NetService.NotesToFile("[QuerySynResult]:" + last + ",URLPrint=" + URLPrint + ",最终结果失败");
                        Log4NetService.NotesToFile("[response]:" + last + ":" + res);
                        throw ex;
                    }
                }
                else
                    throw ex;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            // Logged after any key retry or polling recovery, so the entry shows the text actually
            // returned.
            if (IsLogInput)
            {
                Log4NetService.NotesToFile("[response]:" + last + ":" + res);
            }
            //增加服务端异常写入
            if (!string.IsNullOrWhiteSpace(res) && !string.IsNullOrWhiteSpace(URLPrint) && !string.IsNullOrWhiteSpace(SynQueryResultID))
            {
                // When the reply carries the code that isSeverDbTimeOut matches and both sync
                // identifiers were supplied, the failed call is recorded with the caller's
                // original parameters for later follow-up.
                if (isSeverDbTimeOut((JObject)JsonConvert.DeserializeObject(res, JsonSeriSetting)))
                {
                    ((IOnLineExceptionBusiness)new OnLineExceptionBusiness()).AddException(SynQueryResultID, url, JsonConvert.SerializeObject(dicParam), URLPrint);
                }
            }
            LastZMHttpRequestTime = DateTime.Now;
            return res;
        }
        /// <summary>
        /// Builds the outgoing parameter list in a fixed order: clone the caller's dictionary, add
        /// the standard fields, sign, then append "sig". The clone keeps the caller's dictionary
        /// unchanged across the key-refresh retry, which calls this again.
        /// </summary>
        private static void CompleteRequestPara(Dictionary<string, string> dicParam, out Dictionary<string, string> copyDic, out string[] mNames, out string[] mValues)
        {
            Dictionary<string, string> vdicParam = dicParam.DeepClone();
            string key = GetSignKey();
            // Add throws ArgumentException if the caller already supplied any of the always-added
            // keys (ZMEX_CTIME, ZMEX_SPID, ZMEX_HWID, ZMEX_HWIDNEW, ZMEX_MN, stoken). UserID,
            // BeginDate and version are added only when absent, so callers may override those.
            vdicParam.Add("ZMEX_CTIME", DateTime.Now.ToString("yyyyMMddHHmmss"));
            vdicParam.Add("ZMEX_SPID", CommBusiness.GetSPID().ToString());
            if (!vdicParam.ContainsKey("UserID"))
            {
                vdicParam.Add("UserID", CommBusiness.GetLoginUserId());
            }
            if (!vdicParam.ContainsKey("BeginDate"))
            {
                vdicParam.Add("BeginDate", CommBusiness.GetSID().ToString());
            }
            vdicParam.Add("ZMEX_HWID", CommBusiness.GetHWUniqueID());
            vdicParam.Add("ZMEX_HWIDNEW", CommBusiness.GetHWUniqueIDNew());
            vdicParam.Add("ZMEX_MN", CommBusiness.GetMachineName());
            vdicParam.Add("stoken", CommBusiness.stoken);
            if (!vdicParam.ContainsKey("version"))
            {
                string version = CommBusiness.BuiltinVersion;
                vdicParam.Add("version", version);
            }
            // A separate copy made before signing, used only for the request log. Trycnt is
            // removed from it, but Trycnt stays in the signed and sent parameters.
            copyDic = new Dictionary<string, string>(vdicParam);
            if (copyDic.ContainsKey("Trycnt"))
            {
                copyDic.Remove("Trycnt");
            }
            var str = BuildSignContent(vdicParam);
            var sig = ComputeHmac(key, str);
            // "sig" is added after the signature is computed, so it is never part of its own
            // signed content.
            vdicParam.Add("sig", sig);
            // Keys and Values of one unmodified Dictionary enumerate in matching order, so
            // mNames[i] pairs with mValues[i].
            mNames = vdicParam.Keys.ToArray();
            mValues = vdicParam.Values.ToArray();
        }
        private static void InitJsonSeriSetting()
        {
            if (JsonSeriSetting == null)
            {
                JsonSeriSetting = new JsonSerializerSettings();
                // Replaces the process-wide Json.NET default settings. From then on, every
                // JsonConvert call without explicit settings shares this static instance, with
                // null values ignored.
                JsonConvert.DefaultSettings = () =>
                {
                    JsonSeriSetting.NullValueHandling = NullValueHandling.Ignore;//注意 这里JsonSerializationSetting是一个静态变量。
                    return JsonSeriSetting;
                };
            }
        }
        /// <summary>
        /// 根据synQueryResultID查询结果
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static BusunessResult QuerySynResult(string id)
        {
            // Asks the server for the stored outcome of a sync identified by id. Any exception is
            // swallowed, giving a false result with whatever JSON was read.
            var vResult = false;
            JObject vist = null;
            string vJson = "";
            Dictionary<string, string> dic = new Dictionary<string, string>();
            dic.Add("id", id);
            string url = Constants.SERVER_URL + "QuerySynResult";
            try
            {
                // The "QuerySynResult" URL exempts this call from the online-flag and
                // server-status checks, from logging and from polling recovery in ZMHttpRequest.
                vJson = ZMHttpRequest(url, dic);
                if (!string.IsNullOrWhiteSpace(vJson))
                {
                    vist = (JObject)JsonConvert.DeserializeObject(vJson, JsonSeriSetting);
                    if (isSuccess(vist))
                    {
                        vResult = true;
                    }
                }
            }
            catch
            {
            }
            // Success means the reply's result equals "Success". The raw JSON and the parsed
            // object are returned either way.
            return new BusunessResult(vResult, vJson, vist);
        }
        /// <summary>
        /// 返回是否成功
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static bool isSuccess(JObject obj)
        {
            // Compares the result field's string form exactly, so a missing field or any other
            // value gives false. A null obj throws.
            var oIsSuccess = obj["result"];
            if (oIsSuccess != null && "Success".Equals(oIsSuccess.ToString()))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 返回是否为 唯一键重*
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static bool isSuccessOne(JObject obj)
        {
            var oIsSuccess = obj["result"];
            // Same exact-match test as isSuccess, against the code "F1062".
            if (oIsSuccess != null && "F1062".Equals(oIsSuccess.ToString()))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 返回是否为服务端数据库超时
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static bool isSeverDbTimeOut(JObject obj)
        {
            var oIsSuccess = obj["result"];
            // Same exact-match test, against the code "F1040"; ZMHttpRequest uses it to decide
            // whether to record a failed call.
            if (oIsSuccess != null && "F1040".Equals(oIsSuccess.ToString()))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 检测http
        /// </summary>
        /// <returns></returns>
        public static bool IsHttpOnline()
        {
            // Treats the server as reachable only when GetAppiVersion returns "Success". When
            // ZMHttpRequest's own offline checks block the call, the synthetic reply fails
            // isSuccess and its msg is logged here.
            var isOnline = false;
            try
            {
                Dictionary<string, string> dic = new Dictionary<string, string>();
                var url = Constants.SERVER_URL + "GetAppiVersion";
                var JsonBack = ZMHttpRequestLoading(url, dic, "", 10);

                if (!string.IsNullOrWhiteSpace(JsonBack))
                {
                    JObject objBack = (JObject)JsonConvert.DeserializeObject(JsonBack);
                    if (isSuccess(objBack))
                    {
                        isOnline = true;
                    }
                    else
                    {
                        Log4NetService.NotesToFile(url + ",错误:" + objBack["msg"].ToString());
                    }
                }
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("IsHttpOnline,错误:" + ex.Message);
            }
            return isOnline;
        }

        /// <summary>
        /// 更新服务器上传标志
        /// </summary>
        /// <param name="id"></param>
        public static void UpdateServerUpLoadFlag(string id)
        {
            // Sends the flag update and discards the reply; only exceptions are logged.
            Dictionary<string, string> dic = new Dictionary<string, string>();
            dic.Add("synQueryResultID", id);
            string url = Constants.SERVER_URL + "UpdateServerUpLoadFlag";
            try
            {
                var JsonBack = ZMHttpRequest(url, dic, 0);
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("UpdateServerUpLoadFlag,错误:" + ex.Message);
            }
        }

        /// <summary>
        /// 获取同步结果id
        /// </summary>
        /// <returns></returns>
        public static string GetSynQueryResultID()
        {
            // Concatenates the parts with no separator, so uniqueness depends on the timestamp and
            // the 5 random characters.
            return CommBusiness.GetSPID().ToString() + CommBusiness.GetSID().ToString() + CommBusiness.GetMachNo() + CommBusiness.GetTimeStamp()+ CommBusiness.GetRandomString(5);
        }

        /// <summary>
        /// 更新服务器参数
        /// </summary>
        /// <param name="list"></param>
        public static void UpdateServerParam(List<t_bi_parameter> list)
        {
            string vJson = "";
            try
            {
                Dictionary<string, string> dic = new Dictionary<string, string>();
                // The whole parameter list travels as one JSON string in the "content" field.
                string vOpVar = JsonConvert.SerializeObject(list);
                dic.Add("content", vOpVar);
                string url = Constants.SERVER_URL + "UpdateServerParam";
                vJson = ZMHttpRequest(url, dic, 0);
                Log4NetService.NotesToFile("UpdateServerParam" + vJson);
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("UpdateServerParam" + ex.Message);
            }
        }

        /// <summary>
        /// Runs ZMHttpRequest on a BusLoadingWait background worker. The loading dialog appears
        /// only when no result has arrived by the time TimeOutService(1) expires.
        /// </summary>
        public static string ZMHttpRequestLoading(string url, Dictionary<string, string> dicParam, string loadingtext = "", int timeout = 0)
        {
            string result = null;
            Exception vExp = null;
            if (string.IsNullOrWhiteSpace(loadingtext))
            {
                loadingtext = "正在处理...";
            }
            BusLoadingWait vLoadingWait = new BusLoadingWait(loadingtext);
            // The worker stores either the reply or the exception in captured locals, which the
            // calling thread reads after the wait.
            vLoadingWait.BWAsyn.DoWork += (s, e) =>
            {
                try
                {
                    result = ClientSynBusiness.ZMHttpRequest(url, dicParam, timeout);
                }
                catch (Exception ex)
                {
                    vExp = ex;
                }
            };
            vLoadingWait.RunBWAsyn();
            // Spins in a loop until a result is set or TimeOutService reports a timeout, so fast
            // replies never show the dialog.
            TimeOutService vtimout = new TimeOutService(1);
            while (!vtimout.isTimeOut())
            {
                if (result != null)
                {
                    break;
                }
            }
            if (result == null)
            {
                // A false dialog result turns a still-missing reply into an empty string.
                // Otherwise the value left by the worker is returned, which can still be null.
                var vResult = vLoadingWait.ShowDialog();
                if (vResult == false)
                {
                    result = "";
                }
            }
            // An exception captured on the worker is rethrown on the calling thread, and it takes
            // precedence over any result.
            if (vExp != null)
            {
                throw vExp;
            }
            return result;
        }
        /// <summary>
        /// 检测版本信息
        /// </summary>
        /// <param name="version"></param>
        /// <returns></returns>
        public static versioninfo CheckVersion(string version, string appid= "10000")
        {
            // Returns a versioninfo only for an entry whose numeric version is greater than the
            // given one and that has a name and download link; otherwise it returns null. A later
            // qualifying entry overwrites an earlier one, so the last match in array order is
            // returned.
            versioninfo nBean = null;
            try
            {
                string nAppMark = "0";
                Dictionary<string, string> dic = new Dictionary<string, string>();
                dic.Add("appid", appid);
                dic.Add("appmark", "HXB");
                dic.Add("version", version);
                // The constant "0" is sent as fnotiType.
                dic.Add("fnotiType", nAppMark);
                string url = Constants.SERVER_URL + "GetAppLastVersion";
                var res = ZMHttpRequest(url, dic);
                if (!string.IsNullOrWhiteSpace(res))
                {
                    JObject obj = (JObject)JsonConvert.DeserializeObject(res);
                    if (isSuccess(obj))
                    {
                        if (obj["content"] != null)
                        {
                            JArray array = (JArray)(obj["content"]);
                            foreach (var v in array)
                            {
                                JObject objmsg = (JObject)v;
                                var vcode = objmsg["version"];
                                // Convert.ToInt32 throws on a non-numeric version, either the
                                // argument or the server's, and the outer catch then logs it and
                                // returns null.
                                if (vcode != null && objmsg["fconName"] != null && objmsg["flinkUrl"] != null && Convert.ToInt32(vcode) > Convert.ToInt32(version))
                                {
                                    nBean = new versioninfo();
                                    nBean.vcode = Convert.ToInt32(vcode);
                                    nBean.vname = (objmsg["fconName"]).ToString();
                                    nBean.updateaddress = (objmsg["flinkUrl"]).ToString();
                                    if (objmsg["fforceUpgrade"] != null && !string.IsNullOrWhiteSpace(objmsg["fforceUpgrade"].ToString()))
                                    {
                                        nBean.forceupdate = Convert.ToInt32(objmsg["fforceUpgrade"].ToString());
                                    }
                                    if (objmsg["fconName"] != null && !string.IsNullOrWhiteSpace(objmsg["fconName"].ToString()))
                                    {
                                        nBean.cname = (objmsg["fconName"]).ToString();
                                    }
                                    if (objmsg["fconSize"] != null && !string.IsNullOrWhiteSpace(objmsg["fconSize"].ToString()))
                                    {
                                        nBean.size = (objmsg["fconSize"]).ToString();
                                    }
                                    if (objmsg["frem"] != null)
                                    {
                                        nBean.remark = (objmsg["frem"]).ToString();
                                    }
                                    if (objmsg["finfo"] != null)
                                    {
                                        nBean.updateinfo = (objmsg["finfo"]).ToString();
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("版本检查失败！" + ex.Message);
            }
            return nBean;
        }
        /// <summary>
        /// 获取当前和历史
        /// </summary>
        /// <param name="version"></param>
        /// <returns></returns>
        public static BusunessResult getAllVersion(string version, string appid = "10000")
        {
            // Parses "content" as the current version list and "msgTwo" as the history list. It
            // returns them as object[] { current, history } with an empty message. Exceptions are
            // swallowed, so a parse failure can return true with partially filled lists.
            var vResult = false;
            string vMsg = "";
            List<sys_version_Model> vHistory = new List<sys_version_Model>();
            List<sys_version_Model> vCurrent = new List<sys_version_Model>();
            try
            {
                Dictionary<string, string> dic = new Dictionary<string, string>();
                dic.Add("appid", appid);
                dic.Add("appmark", "HXB");
                dic.Add("version", version);
                string url = Constants.SERVER_URL + "GetLocalList";
                var res = ZMHttpRequest(url, dic);
                if (!string.IsNullOrWhiteSpace(res))
                {
                    JObject obj = (JObject)JsonConvert.DeserializeObject(res);
                    if (isSuccess(obj))
                    {
                        vResult = true;
                        string currentContent = obj["content"] == null ? "" : obj["content"].ToString();
                        if (!string.IsNullOrWhiteSpace(currentContent))
                        {
                            vCurrent = JsonConvert.DeserializeObject<List<sys_version_Model>>(currentContent).ToList();
                        }
                        string historyContent = obj["msgTwo"] == null ? "" : obj["msgTwo"].ToString();
                        if (!string.IsNullOrWhiteSpace(historyContent))
                        {
                            vHistory = JsonConvert.DeserializeObject<List<sys_version_Model>>(historyContent).ToList();
                        }
                    }
                }
            }
            catch
            {

            }

            return new BusunessResult(vResult, vMsg, new object[] { vCurrent, vHistory});
        }

        public static void UpdateAccountVer(int vcode, string appid = "10000")
        {
            // Reports the account's version to the server; the reply is ignored and failures are
            // only logged.
            Dictionary<string, string> dic = new Dictionary<string, string>();
            dic.Add("account", CommBusiness.GetLastLoginAccount());
            dic.Add("version", vcode.ToString());
            dic.Add("appid", appid);
            dic.Add("appmark", "HXB");
            string url = Constants.SERVER_URL + "GetAppXAccReport";
            try
            {
                var res = ZMHttpRequest(url, dic);           
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("获取最新版本失败！" + ex.Message);
            }
        }

        public static string MultiTableUpdate(string data, string hand, string prnflag)
        {
            string result = "";
            try
            {
                Dictionary<string, string> dic = new Dictionary<string, string>();
                dic.Add("content", data);
                dic.Add("hand", hand);
                dic.Add("prnflag", prnflag);
                string url = Constants.SERVER_URL + "MultiTableUpdate";
                // The supplied UpdateDataTimeOut still gives way to a global HttpTimeOut other
                // than 10. Returns "" when the request throws.
                result = ZMHttpRequest(url, dic, Constants.UpdateDataTimeOut);
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("更新数据异常:" + ex.Message);
            }
            return result;
        }

        public static void UpdateRegistByInfo()
        {
            // Uses the payment domain rather than SERVER_URL, and test builds use a separate fixed
            // address.
            var url = Constants.SERVER_DOMAIN_PayNAME + "GetRegistByInfo";
            if (CommBusiness.IsTestVersion)
            {
                url = @"http://newpmsdev.example:9018/pbusiness/api/GetRegistByInfo";
            }
            try
            {
                Dictionary<string, string> dic = new Dictionary<string, string>();
                // A missing StoreInfo throws here, and the exception is caught and logged like a
                // request failure.
                dic.Add("account", CommBusiness.systemParam.StoreInfo.account);
                string strParm = ZMHttpRequest(url, dic, 0);
                if (!string.IsNullOrWhiteSpace(strParm))
                {
                    JObject objPramBack = (JObject)JsonConvert.DeserializeObject(strParm, JsonSeriSetting);
                    if (objPramBack != null)
                    {
                        CommBusiness.SetRegistByInfo(objPramBack);
                    }
                }
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("查询远程密钥交换时发生异常:" + ex.ToString());
            }
        }
        /// <summary>
        /// 获取公告
        /// </summary>
        /// <param name="appid"></param>
        /// <returns></returns>
        public static BusunessResult getLastestVersion(string appid = "10000")
        {
            // Sorts the notices by fnotiType: "0" goes to the activity slot and "1" to the
            // bulletin slot, and other values are ignored. A later notice of the same type
            // replaces an earlier one. The result carries object[] { activity, bulletin }, either
            // of which can be null.
            var vResult = false;
            string vMsg = "";
            sys_version_Model vBulletin = null;
            sys_version_Model vActivity = null;
            try
            {
                string type = "HXB";
                Dictionary<string, string> dic = new Dictionary<string, string>();
                dic.Add("appid", appid);
                dic.Add("appmark", type);
                string url = Constants.SERVER_URL + "GetSysLastNotice";
                var res = ZMHttpRequest(url, dic);
                if (!string.IsNullOrWhiteSpace(res))
                {
                    JObject obj = (JObject)JsonConvert.DeserializeObject(res);
                    if (isSuccess(obj) && obj["content"] != null && !string.IsNullOrWhiteSpace(obj["content"].ToString()))
                    {
                        vResult = true;
                        foreach (var v in (JArray)(obj["content"]))
                        {
                            JObject objmsg = (JObject)v;
                            var vType = (objmsg["fnotiType"] != null && !string.IsNullOrWhiteSpace(objmsg["fnotiType"].ToString())) ? (objmsg["fnotiType"]).ToString() : "";
                            if (vType == "0")
                            {
                                vActivity = JsonConvert.DeserializeObject<sys_version_Model>(objmsg.ToString());

                            }
                            else if (vType == "1")
                            {
                                vBulletin = JsonConvert.DeserializeObject<sys_version_Model>(objmsg.ToString());
                            }
                        }
                    }
                }
            }
            catch
            {

            }

            return new BusunessResult(vResult, vMsg, new object[] { vActivity, vBulletin});
        }

        /// <summary>
        /// 校验扣款规则
        /// </summary>
        /// <param name="amt"></param>
        /// <returns></returns>
        public static BusinessResult CheckUserDec(decimal amt)
        {
            // Asks the server to check the deduction rule for the given amount, with the loading
            // dialog shown for slow replies.
            var vSuccess = false;
            var sMsg = "";
            try
            {
                Dictionary<string, string> dic = new Dictionary<string, string>();
                dic.Add("userId", CommBusiness.systemParam.SysUserModel.userid);
                dic.Add("amt", amt.ToString());
                var Json = ZMHttpRequestLoading(Constants.SERVER_URL + "DeductionRule", dic, "加载中...", 10);

                if (!string.IsNullOrWhiteSpace(Json))
                {
                    JObject obj = (JObject)JsonConvert.DeserializeObject(Json, JsonSeriSetting);

                    if (isSuccess(obj))
                    {
                        vSuccess = true;
                    }
                    else
                    {
                        // A failure reply without "msg" throws here, and the catch then reports
                        // that exception's message instead.
                        sMsg = obj["msg"].ToString();
                    }
                }
            }
            catch(Exception ex)
            {
                sMsg = ex.Message;
                Log4NetService.NotesToFile("CheckUserDec" + ex.ToString());
            }
            return new BusinessResult(vSuccess, sMsg);
        }
        #endregion
    }
}
