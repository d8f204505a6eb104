/*
 * Sends every back-office call through ZMHttpRequest. It deep-copies the caller's parameters, adds
 * device, user and session fields, signs the key-sorted pairs with HMAC-MD5 and posts the result
 * through HttpUtils. Before posting, it returns a failure JSON when the local connection is down,
 * the system is flagged offline or the RabbitMQ status flag is false. On a WebException it polls
 * QuerySynResult for the outcome of the request named by the ServiceName parameter.
 * ZMHttpRequestLoading runs the same call on a background worker and shows a waiting dialog if it
 * takes longer. The other public methods build a parameter dictionary, call one of these two and
 * parse the JSON reply, treating a ResultCode equal to ResultCode_0 as success.
 */
using ComBusinessLayer;
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer.IWebApiBusiness;
using GalaSoft.MvvmLight.Messaging;
using Models;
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
using System.ComponentModel;

namespace ComBusinessLayer.WebApiBusiness
{
    /// <summary>
    /// All members are static; the only shared state is JsonSeriSetting and LastZMHttpRequestTime.
    /// ZMHttpRequest and ZMHttpRequestLoading throw, while most of the public wrappers catch, log
    /// and return an empty or failed result instead.
    /// </summary>
    public static partial class ClientSynBusiness
    {
        #region 公用方法

        /// <summary>
        /// 获取密钥
        /// </summary>
        /// <returns>返回密钥</returns>
        private static string GetCode()
        {
            // Supplies the key that GetDicAndSign passes to HmacMd5 for every request signature.
            return "YOUR_SYN_DATA_SECRET";
        }

        /// <summary>
        /// 将传入字典对象字典序排序，并转换成一个字符串
        /// </summary>
        /// <param name="dic">字典对象</param>
        /// <returns>返回拼接的字符串</returns>
        private static string SortAllParams(Dictionary<string, string> dic)
        {
            StringBuilder sb = new StringBuilder();
            // Pairs are ordered by key with the default string comparer and joined with no
            // separator, so {b=2, a=1} becomes "a=1b=2"; a null value adds nothing after its '='.
            var dicSort = from obj in dic orderby obj.Key select obj;
            foreach (KeyValuePair<string, string> objDic in dicSort)
            {
                sb.Append(objDic.Key + "=" + objDic.Value);
            }
            return sb.ToString();
        }

        /// <summary>
        /// MD5方式加密，返回hmac加密数据
        /// </summary>
        /// <param name="key">私钥</param>
        /// <param name="data">加密数据</param>
        private static string HmacMd5(string key, string data)
        {
            // The UTF-8 bytes of key are the HMAC key and the UTF-8 bytes of data are hashed; the
            // 16-byte MD5 digest is written as 32 uppercase hex characters, two per byte via "X2".
            HMACMD5 myhmacmd5 = new HMACMD5(Encoding.UTF8.GetBytes(key));
            byte[] SrcByte = myhmacmd5.ComputeHash(Encoding.UTF8.GetBytes(data));
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < SrcByte.Length; i++)
            {
                sb.Append(SrcByte[i].ToString("X2"));
            }
            // Clear disposes the HMAC object after the digest has already been copied into the
            // string.
            myhmacmd5.Clear();
            return sb.ToString();
        }

        #region 同步数据到服务器

        /// <summary>
        /// 同步数据发送请求
        /// </summary>
        /// <param name="url">url地址</param>
        /// <param name="dicParam">包含了参数的字典</param>
        /// <param name="timeout">同步超时时间</param>
        public static string ZMHttpRequest(string url, Dictionary<string, string> dicParam, int timeout = 0)
        {
            //变量声明
            Dictionary<string, string> dicTmpCopy;
            // Both arrays are filled by GetDicAndSign from the same signed dictionary, so names[i]
            // is the key of values[i] when HttpUtils.request posts them.
            string[] names;//处理post方法的请求参数对值
            string[] values;//处理post方法的请求参数对值
            //复制参数
            GetDicAndSign(dicParam, out dicTmpCopy, out names, out values);
            //确认是联网状态还是离线状态
            if (!CommBusiness.LocalConnectionStatus())
            {
                // Signing has already run, but nothing is sent: without a local connection the
                // caller gets a JSON object with Success set to Failed and the offline warning,
                // and LastZMHttpRequestTime is not updated.
                return JsonConvert.SerializeObject(new Dictionary<string, string>() { { Constants.Success, Constants.Failed },
                { Constants.ErrorMsg,Constants.OfflineExecutionWaning } });
            }
            //查询状态为离线
            if ((!url.Contains(Constants.UpdateDataUrl))
                && (!url.Contains(Constants.UpdateRabbitMqServer))
                && (CommBusiness.systemParam != null && !CommBusiness.systemParam.IsOnline))
            {
                // The system-parameter offline flag blocks every URL except the data-update and
                // RabbitMQ-server-update endpoints; while systemParam is still null this check is
                // skipped.
                return JsonConvert.SerializeObject(new Dictionary<string, string>() { { Constants.Success, Constants.Failed },
                { Constants.ErrorMsg,Constants.OfflineExecutionWaning } });
            }

            //确认是否能连通mq
            if ((!url.Contains(Constants.GetRabbitServerStatusUrl))
                && (!url.Contains(Constants.UpdateDataUrl)))
            {
                // Every call except the RabbitMQ-status and data-update URLs first asks
                // UpdateDataBusiness for the RabbitMQ status flag; a FALSE_STRING result stops the
                // request with the server-status warning.
                if (new UpdateDataBusiness().GetRabbitServerStatusFlag() == Constants.FALSE_STRING)
                {
                    return JsonConvert.SerializeObject(new Dictionary<string, string>() { { Constants.Success, Constants.Failed },
                { Constants.ErrorMsg,Constants.ServerStausWarning } });
                }
            }
            //通知url最后一段
            string lastpic = "";
            try
            {
                // Keeps only the text after the last '/' as a log prefix, e.g.
                // ".../api/QueryResult" gives "QueryResult"; a URL without '/' gives LastIndexOf
                // -1, so the whole URL is used.
                lastpic = url.Substring(url.LastIndexOf('/') + 1);
            }
            catch
            {
            }
            //写日志 批量同步以外的接口交易写入往服务器请求日志
            bool isLog = false;
            // Batch uploads, result polling, the online probe, data queries and ticket-number
            // requests are not logged; every other URL logs its parameters here and its raw result
            // after the call.
            if ((!url.Contains(Constants.BatchUpLoadUrl)
                && !url.Contains(Constants.BatchUpLoadUrlQueues)
                && !url.Contains(Constants.BulkLoadToServerUrlQueues)
                && !url.Contains(Constants.QueryResultUrl)
                && !url.Contains(Constants.QueryMulterResultUrl)
                && !url.Contains(Constants.IsHttpOnlineUrl)
                && !url.Contains(Constants.QueryDataUrl)
                && !url.Contains(Constants.GetOugoingTicketTrNoUrl)))
            {
                isLog = true;
                Dictionary<string, string> dicLog = new Dictionary<string, string>(dicTmpCopy);
                // The log copy comes from dicTmpCopy, which already lacks the sign, and the
                // session token is removed as well before serialising.
                dicLog.Remove(Constants.STOKEN);
                Log4NetService.NotesToFile(lastpic + "请求参数:" + JsonConvert.SerializeObject(dicLog));
            }
            //初始化json序列化设置
            ChangeJsonSeriSetting();
            //设置超时时间
            //首先设置配置文件里核心数据业务的超时时间
            if (Constants.HttpTimeOut != 10) timeout = Constants.HttpTimeOut;
            else
                timeout = (timeout == 0 ? 10 : timeout);
            //获取参数1
            string requestType = "";
            // The configured HttpTimeOut wins whenever it differs from 10 (e.g. 30 overrides any
            // caller value); only when it is 10 does the caller's timeout apply, with 0 mapped to
            // 10. RequestType and ServiceName come from the caller's dictionary; a missing key
            // leaves them null, which disables both the retry path and the exception record below.
            dicParam.TryGetValue(Constants.RequestType, out requestType);
            string servicename = "";
            dicParam.TryGetValue(Constants.ServiceName, out servicename);
            //请求url返回值;
            string resResult = "";

            #region 重试机制
            try
            {
                resResult = HttpUtils.request(url, names, values, timeout);
                if (!string.IsNullOrWhiteSpace(resResult))
                {
                    JObject jResult = (JObject)JsonConvert.DeserializeObject(resResult);
                    // A reply with no ErrorMsg field, or with ErrorMsg equal to
                    // ClientSysFileError, broadcasts LoadUpDate through the MVVM Light messenger
                    // and the request is sent once more; the second reply is used as is.
                    if (jResult[Constants.ErrorMsg] == null || jResult[Constants.ErrorMsg].ToString() == Constants.ClientSysFileError)
                    {
                        Messenger.Default.Send<string>("", Constants.LoadUpDate);
                        //重新获取数据
                        GetDicAndSign(dicParam, out dicTmpCopy, out names, out values);
                        resResult = HttpUtils.request(url, names, values, timeout);
                    }
                }
            }
            catch (WebException webex)
            {
                // WebExceptions are retried only when the request carries a ServiceName and is not
                // itself a result query; QuerySynResult calls back into ZMHttpRequest with the
                // QueryResult URL, so polling never nests a second retry loop.
                if ((!url.Contains(Constants.QueryResultUrl)) && !string.IsNullOrWhiteSpace(servicename))
                {
                    string retryNum = "";
                    dicParam.TryGetValue(Constants.RetryNum, out retryNum);
                    // A missing RetryNum means one poll; "3" gives up to three polls with a
                    // 3-second pause between them (none after the last), stopping at the first
                    // success. A non-numeric value makes int.Parse throw a FormatException from
                    // inside this catch block.
                    int retryNumCount = string.IsNullOrWhiteSpace(retryNum) ? 1 : int.Parse(retryNum);
                    //重试机制
                    BusunessResult finalQuery = null;
                    for (int uploadSyn = 1; uploadSyn <= retryNumCount; uploadSyn++)
                    {
                        //超时重试机制log
                        Log4NetService.NotesToFile(lastpic + "超时重试机制,requestType:" + servicename + "重试次数:" + uploadSyn.ToString());
                        //重试机制结果获取
                        finalQuery = QuerySynResult(servicename);
                        if (finalQuery.Success)
                        {
                            break;
                        }
                        if (uploadSyn < retryNumCount)
                        {
                            Thread.Sleep(3000);
                        }
                    }

                    // On success the poll's raw JSON stands in for the lost reply and is returned
                    // to the caller as if the original request had answered; otherwise the
                    // original WebException is thrown again.
                    if (finalQuery != null && finalQuery.Success)
                    {
                        resResult = finalQuery.Message;
                        Log4NetService.NotesToFile(lastpic + "超时重试机制,requestType:" + servicename + "重试返回说明:请参考下面" + resResult);
                    }
                    else
                    {
                        Log4NetService.NotesToFile(lastpic + "超时重试机制,requestType:" + servicename + "重试返回说明:重试机制失败后的，返回请求链接并处理异常！");
                        Log4NetService.NotesToFile(lastpic + "超时重试机制重试失败后的返回结果：" + resResult);

                        throw webex;
                    }
                }
                else
                    throw webex;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            #endregion
            //日志
            if (isLog)
            {
                Log4NetService.NotesToFile(lastpic + "返回结果:" + resResult);
            }
            #region  超时一次
            // A reply whose ResultCode equals ResultCode_R1 is stored through
            // OnLineExceptionBusiness with the request type, URL, the caller's unsigned parameters
            // and the service name; reply, ServiceName and RequestType must all be non-blank, and
            // the reply is still returned.
            if (!string.IsNullOrWhiteSpace(resResult) && !string.IsNullOrWhiteSpace(servicename) && !string.IsNullOrWhiteSpace(requestType)
                && isSeverDbTimeOut((JObject)JsonConvert.DeserializeObject(resResult, JsonSeriSetting)))
            {
                new OnLineExceptionBusiness().AddException(
                    requestType, url, JsonConvert.SerializeObject(dicParam), servicename);
            }
            #endregion
            // Only requests that got past the status checks and did not throw refresh this
            // timestamp.
            LastZMHttpRequestTime = DateTime.Now;
            return resResult;
        }

        /// <summary>
        /// Set when the class is first used, then after each completed ZMHttpRequest.
        /// </summary>
        public static DateTime LastZMHttpRequestTime = DateTime.Now;

        /// <summary>
        /// Builds the posted parameters. The caller's dictionary is deep-cloned so it is not
        /// modified, common fields are added, the HMAC of the sorted pairs is appended under
        /// SignKey, and the pairs are split into parallel arrays. dicTmpCopy comes back as a copy
        /// without SignKey, which ZMHttpRequest uses for logging.
        /// </summary>
        private static void GetDicAndSign(Dictionary<string, string> dicParam, out Dictionary<string, string> dicTmpCopy, out string[] names, out string[] values)
        {
            //复制一份从调用方传过来的参数
            dicTmpCopy = ObjectCopierExtensions.DeepClone(dicParam);
            //接验签和取得参数值
            string deviceCode = GetCode();
            //添加公用的参数
            dicTmpCopy.Add(Constants.SLIP, Constants.ConstVersion);
            // Dictionary.Add throws ArgumentException on a duplicate key, so the version, SPID,
            // hardware and machine-name keys must not already be in the caller's
            // dictionary; user id, SID, token and built-in version are checked first, and a
            // caller-supplied value for them is kept.
            dicTmpCopy.Add(Constants.SPID, CommBusiness.GetSPID().ToString());
            if (!dicTmpCopy.ContainsKey(Constants.UserIdString))
            {
                dicTmpCopy.Add(Constants.UserIdString, CommBusiness.GetLoginUserId());
            }
            if (!dicTmpCopy.ContainsKey(Constants.SID))
            {
                dicTmpCopy.Add(Constants.SID, CommBusiness.GetSID().ToString());
            }
            dicTmpCopy.Add(Constants.HANDWAREID, CommBusiness.GetHWUniqueID());
            dicTmpCopy.Add(Constants.HANDWAREIDNEW, CommBusiness.GetHWUniqueIDNew());
            dicTmpCopy.Add(Constants.MACHINENAME, CommBusiness.GetMachineName());
            if (!dicTmpCopy.ContainsKey(Constants.STOKEN))
            {
                dicTmpCopy.Add(Constants.STOKEN, CommBusiness.stoken);
            }
            if (!dicTmpCopy.ContainsKey(Constants.BUILTINVERSION))
            {
                string version = CommBusiness.BuiltinVersion;
                dicTmpCopy.Add(Constants.BUILTINVERSION, version);
            }
            //清除在拼字符串时不拼入的参数
            //排出接验签key
            Dictionary<string, string> dicSign = dicTmpCopy;
            // dicSign keeps pointing at the dictionary being signed, while dicTmpCopy is replaced
            // by a separate copy with SignKey removed; later additions to dicSign do not reach
            // that copy.
            dicTmpCopy = new Dictionary<string, string>(dicSign);
            if (dicTmpCopy.ContainsKey(Constants.SignKey))
            {
                dicTmpCopy.Remove(Constants.SignKey);
            }
            //获得签名值
            string data = SortAllParams(dicSign);
            // The signed text covers every parameter, common fields included, in key order (e.g.
            // {a=1, b=2} signs "a=1b=2"); the sign itself is added only afterwards.
            string hash_result = HmacMd5(deviceCode, data);
            dicSign.Add(Constants.SignKey, hash_result);

            //拆成数组
            names = dicSign.Keys.ToArray<string>();
            // Keys and Values of one unmodified Dictionary enumerate in the same order, which
            // keeps the two arrays paired.
            values = dicSign.Values.ToArray<string>();
        }

        #endregion 同步数据到服务器

        #endregion 公用方法

        #region public方法

        //初始化
        private static void ChangeJsonSeriSetting()
        {
            // Runs once per process: the settings object is created and installed as Newtonsoft's
            // global default factory, which sets NullValueHandling.Ignore, so later JsonConvert
            // calls without explicit settings also omit nulls.
            if (null == JsonSeriSetting)
            {
                JsonSeriSetting = new JsonSerializerSettings();
                JsonConvert.DefaultSettings = new Func<JsonSerializerSettings>(() =>
                {
                    JsonSeriSetting.NullValueHandling = NullValueHandling.Ignore;//null值不序列化，减少数据传输
                    return JsonSeriSetting;
                });
            }
        }

        /// <summary>
        /// Stays null until the first ZMHttpRequest passes its offline and server checks; callers
        /// that pass it before then pass null settings.
        /// </summary>
        public static JsonSerializerSettings JsonSeriSetting = null;

        /// <summary>
        /// 日志前缀：调用方（ApiReasonBusiness）记录异常时写在异常文本之前
        /// </summary>
        public static string RealName = "ClientSynBusiness:";

        public static BusunessResult QuerySynResult(string id)
        {
            bool errFlag = false;
            Newtonsoft.Json.Linq.JObject jBackObj = null;
            string result = "";
            Dictionary<String, String> dic = new Dictionary<string, string>();
            dic.Add("id", id);
            string url = Constants.SERVER_URL + Constants.QueryResultUrl;
            // Asks the server for the outcome of the request whose ServiceName was id; Message
            // carries the raw reply, which ZMHttpRequest returns in place of a timed-out response.
            try
            {
                result = ZMHttpRequest(url, dic);
                if (!string.IsNullOrWhiteSpace(result))
                {
                    jBackObj = (JObject)JsonConvert.DeserializeObject(result, JsonSeriSetting);
                    if (isSuccess(jBackObj))
                    {
                        errFlag = true;
                    }
                }
            }
            catch (Exception ex)
            {

            }
            // errFlag is the success flag and is true only for ResultCode_0; an offline rejection,
            // a blank reply or any swallowed exception leaves it false.
            return new BusunessResult(errFlag, result, jBackObj);
        }

        //判断消息是否完成
        public static bool isSuccess(Newtonsoft.Json.Linq.JObject obj)
        {
            // The value is compared through ToString, so only its text matters, not its JSON type;
            // a missing field counts as failure, and obj must not be null.
            Newtonsoft.Json.Linq.JToken jTokenTemp = obj[Constants.ResultCode];
            if (null != jTokenTemp && Constants.ResultCode_0.Equals(jTokenTemp.ToString()))
            {
                return true;
            }
            return false;
        }

        //判断远端数据库是否连通
        public static bool isSuccessOne(Newtonsoft.Json.Linq.JObject obj)
        {
            // Checks the Result field rather than ResultCode, against ResultCode_R0.
            Newtonsoft.Json.Linq.JToken jTokenTemp = obj[Constants.Result];
            if (null != jTokenTemp && Constants.ResultCode_R0.Equals(jTokenTemp.ToString()))
            {
                return true;
            }
            return false;
        }

        //判断是否是服务器数据库的超时问题
        public static bool isSeverDbTimeOut(Newtonsoft.Json.Linq.JObject obj)
        {
            // ZMHttpRequest uses this check to record a request through OnLineExceptionBusiness.
            Newtonsoft.Json.Linq.JToken jTokenTemp = obj[Constants.ResultCode];
            if (null != jTokenTemp && Constants.ResultCode_R1.Equals(jTokenTemp.ToString()))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 判断http请求是否连通
        /// </summary>
        /// <returns>true连通,false不连通</returns>
        public static bool IsHttpOnline()
        {
            bool IsConned = false;
            // Returns true only for a reply whose ResultCode is ResultCode_0; a blank reply, a
            // failure reply or any exception, including a reply without a msg field while logging,
            // yields false.
            try
            {
                //设置请求方式
                Dictionary<string, string> dic = new Dictionary<string, string>();
                //设置url
                string url = Constants.SERVER_URL + Constants.IsHttpOnlineUrl;
                // The third argument is the loading text, so IsHttpOnlineRequestType is what the
                // dialog shows, and the 10 is not forwarded because ZMHttpRequestLoading always
                // calls ZMHttpRequest with 0.
                string result = ZMHttpRequestLoading(url, dic, Constants.IsHttpOnlineRequestType, 10);
                if (!string.IsNullOrWhiteSpace(result))
                {
                    JObject obj = (JObject)JsonConvert.DeserializeObject(result);

                    if (isSuccess(obj))
                    {
                        //连通
                        IsConned = true;
                    }
                    else
                    {
                        //打印日志
                        Log4NetService.NotesToFile(url + Constants.ErrorMsg + obj["msg"].ToString());
                    }
                }

            }
            catch (Exception ex)
            {
                //不连通并且打印日志
                Log4NetService.NotesToFile("IsHttpOnline" + ex.Message);
            }
            return IsConned;
        }

        public static void UpdateServerUpLoadFlag(string id)
        {
            Dictionary<String, String> dic = new Dictionary<string, string>();

            // Sends id to the upload-flag endpoint and ignores the reply; failures are only
            // logged, so callers cannot tell whether the flag changed.
            dic.Add("id", id);

            string url = Constants.SERVER_URL + Constants.UpDateServerUpLoadFlagUrl;

            try
            {
                string result = ZMHttpRequest(url, dic, 0);
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("UpdateServerUpLoadFlag" + ex.Message);
            }
        }

        /// <summary>
        /// 生成规则
        /// id sp_id sid time(20190101010101) rd(5)
        /// </summary>
        /// <returns></returns>
        public static string GetSynQueryResultID()
        {
            // The fields are concatenated with no separators, so the ID length follows the lengths
            // of SPID, SID and machine number; the 5-character random suffix separates IDs built
            // within the same timestamp.
            return CommBusiness.GetSPID().ToString() + CommBusiness.GetSID().ToString()
                + CommBusiness.GetMachNo() + CommBusiness.GetTimeStamp() + CommBusiness.GetRandomString(5);
        }

        public static void UpdateServerParam(List<t_bi_parameter> list)
        {
            string jsonResult = "";
            try
            {
                Dictionary<string, string> dic = new Dictionary<string, string>();

                // The whole parameter list travels as one JSON string under JsonContent; the reply
                // is only logged and exceptions are swallowed.
                string json = (JsonConvert.SerializeObject(list));

                dic.Add(Constants.JsonContent, json);

                jsonResult = ZMHttpRequest(Constants.SERVER_URL + Constants.UpDateParameterBysp_csUrl, dic, 0);
                Log4NetService.NotesToFile("jsonResult:" + jsonResult);

            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("UpDateServerParam" + ex.Message);
            }
        }

        #region loading,增加一个loading开关状态,悲观锁情况下使用
        /// <summary>
        /// loading带ZMHttpRequest
        /// </summary>
        /// <param name="url"></param>
        /// <param name="dicParam"></param>
        /// <param name="loadingtext"></param>
        /// <param name="timeout"></param>
        /// <returns></returns>
        public static string ZMHttpRequestLoading(string url, Dictionary<string, string> dicParam,
            string loadingtext = "", int timeout = 0)
        {
            // Runs ZMHttpRequest on the worker owned by BusLoadingWait and waits on the calling
            // thread until a reply arrives or TimeOutService reports a timeout; only then is the
            // modal dialog shown. The timeout parameter is not used, since the worker always
            // passes 0.
            if (string.IsNullOrWhiteSpace(loadingtext))
            {
                loadingtext = "正在处理中...";
            }

            string jsonBack = null;

            // jsonBack and exThread are captured by the DoWork delegate and written on the worker
            // thread; the loop below reads jsonBack to detect completion.
            Exception exThread = null;
            BusLoadingWait bLoading = new BusLoadingWait(loadingtext);
            //请求数据
            bLoading.BWAsyn.DoWork += delegate (object s, DoWorkEventArgs e)
            {
                try
                {
                    jsonBack = ZMHttpRequest(url, dicParam, 0);
                }
                catch (Exception ex)
                {
                    // An exception leaves jsonBack null, so the wait runs to its timeout and the
                    // dialog is shown before the exception is thrown on the calling thread.
                    exThread = ex;
                }
            };
            //开始
            bLoading.RunBWAsyn();
            TimeOutService to = new TimeOutService(1);
            // Spins without sleeping and ends as soon as jsonBack is set or to.isTimeOut() returns
            // true.
            while (!to.isTimeOut())
            {
                if (jsonBack != null)
                {
                    break;
                }
            }
            //超时处理
            if (jsonBack == null)
            {
                // If the dialog closes with false the reply becomes an empty string; otherwise
                // jsonBack keeps whatever the worker has stored, which may still be null.
                var DialogResult = bLoading.ShowDialog();
                if (DialogResult == false)
                {
                    jsonBack = "";
                }
            }
            // Throwing here moves the worker's exception onto the calling thread, so callers
            // handle it as they would from ZMHttpRequest.
            if (exThread != null)
                throw exThread;
            return jsonBack;
        }

        #endregion

        #region 版本升级
        /// <summary>
        ///   自动更新传参 --- 只传-1，或者10000
        ///   手动更新传参 --- 300或者3001
        /// </summary>
        /// <param name="version"></param>
        /// <param name="appid"></param>
        /// <returns></returns>
        public static versioninfo CheckVersion(string version, string appid = "10000")
        {
            versioninfo info = null;
            try
            {
                Dictionary<String, String> dic = new Dictionary<string, string>();
                dic.Add("appid", appid);
                dic.Add("os", "Windows");
                dic.Add("vcode", version);


                string jsonBack = ZMHttpRequest(Constants.SERVER_URL + Constants.CheckUpDateUrl, dic, 0);

                if (!string.IsNullOrWhiteSpace(jsonBack))
                {
                    Newtonsoft.Json.Linq.JObject lData = (Newtonsoft.Json.Linq.JObject)JsonConvert.DeserializeObject(jsonBack);
                    if (isSuccess(lData))
                    {
                        if (lData[Constants.Result] != null)
                        {
                            JArray lPageData = (JArray)lData[Constants.Result];

                            foreach (Newtonsoft.Json.Linq.JToken token in lPageData)
                            {
                                JObject m = (JObject)token;
                                Newtonsoft.Json.Linq.JToken vcode = m["vcode"];
                                // Convert.ToInt32 of version throws for a non-numeric string,
                                // which the catch turns into a logged error. Each entry newer than
                                // version overwrites info, so the last newer entry in the array is
                                // returned, not necessarily the highest vcode.
                                if (vcode != null && m["vname"] != null && m["updateaddress"] != null && Convert.ToInt32(vcode) > Convert.ToInt32(version))
                                {
                                    info = new versioninfo();

                                    info.vcode = Convert.ToInt32(vcode);
                                    // vname and updateaddress are required: a newer entry missing
                                    // either is skipped.
                                    info.vname = m["vname"].ToString();
                                    info.updateaddress = m["updateaddress"].ToString();
                                    // forceupdate, cname and size keep their defaults when missing
                                    // or blank, whereas remark and updateinfo are copied even when
                                    // blank.
                                    if (m["forceupdate"] != null && !string.IsNullOrWhiteSpace((m["forceupdate"]).ToString()))
                                    {
                                        info.forceupdate = Convert.ToInt32((m["forceupdate"]).ToString());
                                    }

                                    if (m["cname"] != null && !string.IsNullOrWhiteSpace(m["cname"].ToString()))
                                    {
                                        info.cname = m["cname"].ToString();
                                    }

                                    if (m["size"] != null && !string.IsNullOrWhiteSpace(m["size"].ToString()))
                                    {
                                        info.size = m["size"].ToString();
                                    }
                                    if (m["remark"] != null) info.remark = m["remark"].ToString();
                                    //updateinfo
                                    if (m["updateinfo"] != null) info.updateinfo = m["updateinfo"].ToString();
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                string value = ex.Message;
                Log4NetService.NotesToFile("CheckVersion" + value);
            }
            return info;
        }

        public static BusunessResult getAllVersion(string version, string appid = "10000")
        {
            // Returns a two-element object array: the version history list and the file update
            // log. Each is left empty when its field is absent or blank, or when the call fails.
            // Message is always empty and exceptions are swallowed.
            bool errFlag = false;
            string result = "";
            List<sys_version_Model> aSysVertionlist = new List<sys_version_Model>();
            List<sys_version_Model> aUpdateListtLog = new List<sys_version_Model>();
            try
            {
                Dictionary<String, String> dic = new Dictionary<string, string>();
                dic.Add("appid", appid);
                dic.Add("os", "Windows");
                dic.Add("vcode", version);
                string jsonBack = ZMHttpRequest(Constants.SERVER_URL + Constants.GetAllVersionUrl, dic, 0);
                if (!string.IsNullOrWhiteSpace(jsonBack))
                {
                    Newtonsoft.Json.Linq.JObject lData = (Newtonsoft.Json.Linq.JObject)JsonConvert.DeserializeObject(jsonBack);
                    if (isSuccess(lData))
                    {
                        errFlag = true;
                        //大版本更新历史
                        string jsonSysVertionList = lData["List"] == null ? "" : lData["List"].ToString();
                        if (!string.IsNullOrWhiteSpace(jsonSysVertionList))
                        {
                            aSysVertionlist = JsonConvert.DeserializeObject<List<sys_version_Model>>(jsonSysVertionList).ToList();
                        }
                        //大版本文件更新日志
                        string jsonUpdateLog = lData["UpdateList"] == null ? "" : lData["UpdateList"].ToString();
                        if (!string.IsNullOrWhiteSpace(jsonUpdateLog))
                        {
                            aUpdateListtLog = JsonConvert.DeserializeObject<List<sys_version_Model>>(jsonUpdateLog).ToList();
                        }

                    }
                }
            }
            catch (Exception ex)
            {

            }
            return new BusunessResult(errFlag, result, new object[] { aSysVertionlist, aUpdateListtLog });
        }

        public static void UpdateAccountVer(int vcode, string appid = "10000")
        {
            Dictionary<String, String> dic = new Dictionary<string, string>();
            // Reports vcode for the last logged-in account; marketid is always sent as "000" and
            // the reply is ignored.
            dic.Add("account", CommBusiness.GetLastLoginAccount());
            dic.Add("vcode", vcode.ToString());
            dic.Add("appid", appid);
            dic.Add("marketid", "000");
            string url = Constants.SERVER_URL + Constants.UpdateAccountVersionUrl;
            try
            {
                string result = ZMHttpRequest(url, dic, 0);
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("UpdateAccountVer" + ex.Message);
            }
        }
        #endregion

        #region 分布式

        public static string MultiTableUpdate(string data, string hand, string prnflag)
        {
            string response = "";
            try
            {
                Dictionary<String, String> dic = new Dictionary<string, string>();
                dic.Add(Constants.RequestData, data);
                dic.Add(Constants.RequestHand, hand);
                dic.Add(Constants.RequestPFlag, prnflag);

                // UpdateDataTimeOut only takes effect when the configured HttpTimeOut equals 10;
                // failures are logged and an empty string is returned.
                response = ZMHttpRequest(Constants.SERVER_URL + Constants.MultiTableUpdateUrl, dic, Constants.UpdateDataTimeOut);
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("MultiTableUpdate" + ex.Message);
            }
            return response;
        }
        #endregion

        #region cloudTemporary 云端的临时需求
        /// <summary>
        /// 更新注册信息
        /// </summary>
        public static void UpdateRegistByInfo()
        {

            string domain = Constants.SERVER_DOMAIN_PayNAME + Constants.Client_NTYRegistByInfo;
            // In a test build the test address replaces the whole URL rather than being appended
            // to the pay-domain prefix.
            if (CommBusiness.IsTestVersion) domain = Constants.Client_NTYRegistByInfoTest;
            try
            {
                Dictionary<String, String> dic = new Dictionary<string, string>();
                // A null systemParam or StoreInfo throws inside the try and is only logged.
                dic.Add("storecode", CommBusiness.systemParam.StoreInfo.account);
                string resStr = ZMHttpRequest(domain, dic, 0);
                if (!string.IsNullOrWhiteSpace(resStr))
                {
                    // The whole parsed reply is stored whatever its ResultCode; only a blank reply
                    // or an exception skips SetRegistByInfo.
                    JObject obj = (JObject)JsonConvert.DeserializeObject(resStr, JsonSeriSetting);
                    if (obj != null)
                    {
                        //存储结果并提示用户升级完成
                        CommBusiness.SetRegistByInfo(obj);
                    }
                }
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("UpdateStoreInfoById" + ex.ToString());
            }
        }
        #endregion

        #region 最新的电源app弹框
        public static BusunessResult getLastestVersion(string appid = "10000")
        {
            bool errFlag = false;
            string result = "";
            sys_version_Model info = null;
            sys_version_Model info2 = null;
            try
            {
                Dictionary<String, String> dic = new Dictionary<string, string>();
                dic.Add("appid", appid);
                //获取窗口化的信息
                string mainupdateclient = "PowerClient";
                // Sent as the os parameter, while the reply entries are matched on their own os
                // field below.
                dic.Add("os", mainupdateclient);
                string jsonBack = ZMHttpRequest(Constants.SERVER_URL + Constants.GetLastestVersionUrl, dic, 0);
                if (!string.IsNullOrWhiteSpace(jsonBack))
                {
                    Newtonsoft.Json.Linq.JObject lData = (Newtonsoft.Json.Linq.JObject)JsonConvert.DeserializeObject(jsonBack);
                    // Success needs ResultCode_0, a Result field and a non-blank Body field; a
                    // missing Body throws before errFlag is set, and the empty catch turns that
                    // into a failed result.
                    if ((isSuccess(lData)) && (lData[Constants.Result] != null) &&
                        (!string.IsNullOrWhiteSpace(lData[Constants.Body].ToString())))
                    {
                        errFlag = true;
                        foreach (Newtonsoft.Json.Linq.JToken token in (Newtonsoft.Json.Linq.JArray)(lData[Constants.Result]))
                        {
                            JObject m = (JObject)token;
                            string tempsoft = (m["os"] != null && !string.IsNullOrWhiteSpace((m["os"]).ToString())) ? (m["os"]).ToString() : "";
                            // Entries whose os is PowerClient fill the first array slot and
                            // PowerPaySoft the second, while others are skipped; a later entry of
                            // the same os overwrites an earlier one, and a slot stays null when
                            // none is present.
                            if (tempsoft == "PowerClient")
                            {
                                info = JsonConvert.DeserializeObject<sys_version_Model>(token.ToString());
                            }
                            else if (tempsoft == "PowerPaySoft")
                            {
                                info2 = JsonConvert.DeserializeObject<sys_version_Model>(token.ToString());
                            }
                            else
                            {
                                continue;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
            }
            return new BusunessResult(errFlag, result, new object[] { info,info2 });

        }
        #endregion

        #region 购物提醒
        /// <summary>
        /// 获取每条购物消费的次数
        /// </summary>
        /// <param name="amt"></param>
        /// <returns>结果与错误信息</returns>
        public static BusinessResult CheckUserDec(decimal amt, string userid = null)
        {
            bool actionResult = false;
            string Msg = "";
            try
            {
                Dictionary<String, String> dic = new Dictionary<string, string>();
                // Needs a logged-in user model; a null systemParam or SysUserModel lands in the
                // catch and its message is returned.
                dic.Add("userid", userid ?? CommBusiness.systemParam.SysUserModel.userid);
                dic.Add("amt", amt.ToString());
                // The loading wrapper shows CheckUserDecRequestType as the dialog text, and the 10
                // is not passed on to the request.
                string jsonBack = ZMHttpRequestLoading(Constants.SERVER_URL + Constants.CheckUserDecUrl, dic, Constants.CheckUserDecRequestType, 10);
                if (!string.IsNullOrWhiteSpace(jsonBack))
                {
                    Newtonsoft.Json.Linq.JObject jBackObj = (JObject)JsonConvert.DeserializeObject(jsonBack, JsonSeriSetting);
                    if (isSuccess(jBackObj))
                    {
                        actionResult = true;
                    }
                    else
                    {
                        // A non-success reply gives the server's ErrorMsg as the message; if that
                        // field is missing, ToString throws and the catch returns the exception
                        // message instead.
                        Msg = jBackObj[Constants.ErrorMsg].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                Msg = ex.Message;
                Log4NetService.NotesToFile("GetDecWarningUrl" + ex.ToString());
            }
            return new BusinessResult(actionResult, Msg);
        }
       
        #endregion

        #region 电子商务

        /// <summary>
        /// 获取售票小票的二维码
        /// </summary>
        /// <param name="salemaster"></param>
        /// <param name="saledetaillist"></param>
        /// <param name="paydetaillist"></param>
        /// <returns></returns>
        public static BusunessResult GetTicketQrCode(t_sale_master_tmpDto salemaster, List<t_sale_detail_tmpDto> saledetaillist, List<t_sale_paywayDto> paydetaillist)
        {
            bool actionResult = false;
            string Msg = "";
            string qrCode = "";
            // Null detail or payment lists are sent as EmptyArrJson rather than left out, so both
            // keys are always present.
            string saledetailjson = Constants.EmptyArrJson;
            string paydetailjson = Constants.EmptyArrJson;
            if (saledetaillist != null)
            {
                saledetailjson = (JsonConvert.SerializeObject(saledetaillist));
            }
            if (paydetaillist != null)
            {
                paydetailjson = (JsonConvert.SerializeObject(paydetaillist));
            }
            Dictionary<String, String> dic = new Dictionary<string, string>();
            // These reads happen before the try, so a null salemaster reaches the caller as a
            // NullReferenceException; saletime uses a fixed 24-hour yyyy-MM-dd HH:mm:ss format.
            dic.Add("billno", salemaster.billno);
            dic.Add("saletime", salemaster.createtime.ToString("yyyy-MM-dd HH:mm:ss"));
            dic.Add("amt", salemaster.amt.ToString());
            dic.Add(Constants.SaleDetailJson, saledetailjson);
            dic.Add(Constants.PayDetailJson, paydetailjson);
            string querycodeurl = Constants.SERVER_URL + Constants.GetTicketQrCodeUrlNew;
            Log4NetService.NotesToFile("querycodeurl="+ querycodeurl);
            try
            {
                string jsonBack = ZMHttpRequest(querycodeurl, dic, 0);
                if (!string.IsNullOrWhiteSpace(jsonBack))
                {
                    Log4NetService.NotesToFile("jsonBack===" + jsonBack);
                    JObject jBackObj = (JObject)JsonConvert.DeserializeObject(jsonBack, JsonSeriSetting);
                    // The QR code is nested three levels deep: Result holds a JSON object as text,
                    // its Body holds another JSON object as text, and that object holds qrcode. A
                    // missing level sets actionResult back to false with a format error, or with a
                    // parse message when only qrcode is absent.
                    if (isSuccess(jBackObj))
                    {
                        actionResult = true;
                        if ((jBackObj[Constants.Result] != null) && (jBackObj[Constants.Result] != null
                            && !string.IsNullOrWhiteSpace(jBackObj[Constants.Result].ToString())))
                        {
                            JObject jData = (JObject)JsonConvert.DeserializeObject(jBackObj[Constants.Result].ToString(), JsonSeriSetting);
                            if ((jData[Constants.Body] != null) && (jData[Constants.Body] != null
                           && !string.IsNullOrWhiteSpace(jData[Constants.Body].ToString())))
                            {
                                JObject jData2 = (JObject)JsonConvert.DeserializeObject(jData[Constants.Body].ToString(), JsonSeriSetting);
                                if (jData2["qrcode"] != null)
                                {
                                    qrCode = jData2["qrcode"].ToString();
                                }
                                else
                                {
                                    actionResult = false;
                                    Msg = "解析qrcode失败!";
                                }
                            }
                            else
                            {
                                actionResult = false;
                                Msg = Constants.SERVER_RETURN_DATA_FORMAT_ERROR;
                            }
                        }
                        else
                        {
                            actionResult = false;
                            Msg = Constants.SERVER_RETURN_DATA_FORMAT_ERROR;
                        }

                    }
                    else
                    {
                        // A non-success reply reports the server's ErrorMsg; the QR code stays
                        // empty in every failure case.
                        Msg = jBackObj[Constants.ErrorMsg].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions, including an invalid cast when a nested value is not a JSON object,
                // become the message without being logged.
                Msg = ex.Message;
            }
            return new BusunessResult(actionResult, Msg, qrCode);
        }
        #endregion

        #region 拼音小助手
        /// <summary>
        /// 实时更新拼音小助手,通过接口获取
        /// </summary>
        /// <param name="scontentlist"></param>
        public static Dictionary<string, string> GetServerPYMList(Dictionary<string, string> scontentlist)
        {
            string jsonResult = "";
            Dictionary<string, string> scontentreturnlist = new Dictionary<string, string>();
            Dictionary<string, string> dic = new Dictionary<string, string>();
            // The whole input dictionary travels as one JSON string under PinyinJson; the Result
            // field is read back as a JSON object of string pairs.
            dic.Add(Constants.PinyinJson, Newtonsoft.Json.JsonConvert.SerializeObject(scontentlist));
            string url = Constants.SERVER_URL + Constants.GetPinyinbyscontentUrl;
            try
            {
                jsonResult = ZMHttpRequest(url, dic);
                if (!string.IsNullOrWhiteSpace(jsonResult))
                {
                    JObject obj = (JObject)JsonConvert.DeserializeObject(jsonResult);
                    if (isSuccess(obj))
                    {
                        if (obj[Constants.Result] != null && !string.IsNullOrWhiteSpace(obj[Constants.Result].ToString()))
                        {
                            jsonResult = obj[Constants.Result].ToString();
                            // The empty dictionary is replaced only on success with a non-blank
                            // Result; every other path, exceptions included, returns it empty.
                            scontentreturnlist = JsonConvert.DeserializeObject<Dictionary<string, string>>(jsonResult);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                jsonResult = "";
                Log4NetService.NotesToFile("UpdatePinYinList" + ex.Message);
            }
            return scontentreturnlist;
        }
        #endregion

        #region 短信验证码

        /// <summary>
        /// 获取手机短照验证码接口
        /// </summary>
        /// <param name="phone"></param>
        /// <param name="smstype"></param>
        /// <returns></returns>
        public static BusunessResult GetSMSCode(string phone,int smstype)
        {
            bool actionResult = false;
            string errMsg = "";
            try
            {
                string url = Constants.SERVER_URL + Constants.Client_NTYQueryVCode;
                Dictionary<string, string> dic = new Dictionary<string, string>();
                dic.Add(Constants.PhoneNum, phone);
                dic.Add("smstype", smstype.ToString());
                // The loading wrapper shows WaitingServerIP while the request runs.
                string result = ZMHttpRequestLoading(url, dic, Constants.WaitingServerIP, 10);
                if (!string.IsNullOrWhiteSpace(result))
                {
                    JObject obj = (JObject)JsonConvert.DeserializeObject(result, JsonSeriSetting);
                    if (isSuccess(obj))
                    {
                        actionResult = true;
                    }
                    else
                    {
                        // Unlike CheckSMSCode, the failure text is read from the Result field, not
                        // ErrorMsg; a missing Result throws and the catch reports the exception
                        // message.
                        errMsg = obj[Constants.Result].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                errMsg = ex.Message;
                Log4NetService.NotesToFile("#QuerySMSCode()" + ex.ToString());
            }
            return new BusunessResult(actionResult, errMsg);
        }

        /// <summary>
        /// 校验接口
        /// </summary>
        /// <param name="phone"></param>
        /// <param name="code"></param>
        /// <returns></returns>
        public static BusunessResult CheckSMSCode(string phone,string code)
        {
            bool actionResult = false;
            string errMsg = "";
            Dictionary<string, string> dic = new Dictionary<string, string>();
            dic.Add(Constants.PhoneNum, phone);
            dic.Add(Constants.VCode, code);
            string url = Constants.SERVER_URL + Constants.Client_NTYCheckVCode;
            try
            {
                string result = ZMHttpRequestLoading(url, dic, Constants.WaitingServerIP, 10);
                if (!string.IsNullOrWhiteSpace(result))
                {
                    JObject obj = (JObject)JsonConvert.DeserializeObject(result, JsonSeriSetting);
                    if (isSuccess(obj))
                    {
                        actionResult = true;
                    }
                    else
                    {
                        // Failure text comes from ErrorMsg; a missing field throws inside the try,
                        // and the exception message is returned instead.
                        errMsg = obj[Constants.ErrorMsg].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                errMsg = ex.Message;
                Log4NetService.NotesToFile("CheckSMSCode()" + ex.ToString());
            }
            return new BusunessResult(actionResult, errMsg);
        }

        #endregion
        #endregion public方法
    }
}
