/*
 * Sends signed form requests from the terminal to its server and reads the JSON replies.
 * ZMHttpRequest carries every call: BuildRequestParams deep-copies the caller's dictionary, adds
 * common terminal fields and an HMAC-MD5 signature from BuildSignString and SignHmacMd5, and
 * HttpUtils.request sends the key and value arrays. Three gates can first return a ready-made JSON
 * warning instead, and a WebException can be recovered by polling QuerySynResult.
 * ZMHttpRequestLoading runs the same call on a background worker behind a wait dialog. The other
 * public methods build parameters, call one of the two, and judge replies with isSuccess.
 */
using ComBusinessLayer.BaseBusiness;
using Models;
using Models.ClientModels;
using Models.DBModels;
using Models.DtoModels;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SeviceLayer;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;


namespace ComBusinessLayer.WebApiBusiness
{
    /// <summary>
    /// All members are static, so JsonSeriSetting and LastZMHttpRequestTime are shared by every
    /// caller. That includes ZMHttpRequest calls that ZMHttpRequestLoading starts on a background
    /// worker thread. Reply checks throughout compare a field of the parsed reply against text
    /// taken from StringStore, so what a reply means is set by those stored strings.
    /// </summary>
    public static class ClientSynBusiness
    {
		
		/// <summary>
		/// Supplies the HMAC key text that BuildRequestParams signs every request with, so changing
		/// this text changes every signature the terminal sends.
		/// </summary>
		static string GetPrivateKey()
        {
			
			return StringStore.Get(~-1246032664 ^ 1246011887);
        }

        /// <summary>
        /// Builds the text that gets signed. Pairs are sorted by key with LINQ orderby, which uses
        /// the default string comparer of the current culture. Each pair is written as key, a
        /// StringStore separator, then value, with nothing between one pair and the next. For keys
        /// b and a holding 2 and 1, the result is a, separator, 1, b, separator, 2. Null values add
        /// nothing, since string concatenation treats null as empty.
        /// </summary>
        static string BuildSignString(Dictionary<string, string> param)
        {
            IOrderedEnumerable<KeyValuePair<string, string>> arrayA = from objDic in param orderby objDic.Key select objDic;
            var bStr = new StringBuilder();
            foreach (KeyValuePair<string, string> i in arrayA)
            {
                bStr.Append(i.Key + StringStore.Get(1350282210 ^ 1350301862) + i.Value);
            }
            return bStr.ToString();
        }
        /// <summary>
        /// signMd5加密
        /// </summary>
        static string SignHmacMd5(string privatekey, string signStr)
        {
            // 创建Key
            var hmacmd5 = new HMACMD5(Encoding.UTF8.GetBytes(privatekey));
            // 创建sign
            var bytes = hmacmd5.ComputeHash(Encoding.UTF8.GetBytes(signStr));
            // 返回参数
            var rBuilder = new StringBuilder();
            // HMAC-MD5 always yields 16 bytes. Each byte is formatted with the same StringStore
            // format string and appended in order, so the sign is 16 times as long as one
            // formatted byte.
            for (int i = 0; i < bytes.Length; i++)
            {
                rBuilder.Append(bytes[i].ToString(StringStore.Get(1837317754 ^ 1837329712)));
            }
            // Clear releases the HMAC object and its key; the hash has already been turned into
            // text, so nothing reads hmacmd5 afterwards.
            hmacmd5.Clear();
            return rBuilder.ToString();
        }
        /// <summary>
        ///  Desc: HTTP请求
        /// </summary>
        /// <param name="url"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public static string ZMHttpRequest(string url, Dictionary<string, string> dicParam, int timeout = 0)
        {
			
			// The parameters are built before the gates so the request log can show them. Item1 is
			// the unsigned copy used only for that log, while Item2 and Item3 are the signed key
			// and value arrays that are actually sent.
			var builtParams = BuildRequestParams(dicParam);
			var tempdiccopy=builtParams.Item1;
			var keysArray=builtParams.Item2;
			var valuesArray=builtParams.Item3;
			
			// First gate: when CommBusiness reports no local connection, the method does not
			// throw. It returns a two-entry JSON object whose second value is
			// Constants.OfflineExecutionWaning, so callers treat it as an ordinary reply and
			// isSuccess decides what it means.
			if(!CommBusiness.LocalConnectionStatus())
			{
				return JsonConvert.SerializeObject(new Dictionary<string, string>() { { StringStore.Get(1067833832 >> 6 ^ 16693565), StringStore.Get(1676312322 ^ 1676309506) }, { StringStore.Get(-1357343667 ^ -1357341691), Constants.OfflineExecutionWaning } });
			}
			// Second gate: skipped for URLs containing either of two StringStore substrings, and
			// skipped while systemParam is still null. Otherwise a terminal whose
			// systemParam.IsOnline is false gets the same kind of JSON warning without any network
			// call.
			if(!url.Contains(StringStore.Get(-1679635360 ^ -1679646926)) && !url.Contains(StringStore.Get(1837317754 ^ 1837329680)) && CommBusiness.systemParam!=null && !CommBusiness.systemParam.IsOnline)
			{
				return JsonConvert.SerializeObject(new Dictionary<string, string>() { { StringStore.Get(-923251738 ^ -923245124), StringStore.Get(2065217485 << 1 ^ -164535142) }, { StringStore.Get(2050236836 ^ 2050238956), Constants.OfflineExecutionWaning } });
			}
			// Third gate: a new UpdateDataBusiness is created on every call to read the server
			// status flag. When that flag equals the stored value, the call is answered with
			// Constants.ServerStausWarning instead, except for URLs containing either of two other
			// stored substrings.
			if (!url.Contains(StringStore.Get(397519797 ^ 397539559)) && !url.Contains(StringStore.Get(893741503 ^ 893729343)) &&  new UpdateDataBusiness().GetRabbitServerStatusFlag()==StringStore.Get(2137048806 ^ 1713422332 ^ 423654476) )
			{
				return JsonConvert.SerializeObject(new Dictionary<string, string>() { { StringStore.Get(434997628 ^ 435005222), StringStore.Get(-932806319 ^ -932804015) }, { StringStore.Get(unchecked(-2101073589 + 1170429217) ^ -930646492), Constants.ServerStausWarning } });
			}
			// apiNameOrigin is the part of the URL after its last slash and is used only in log
			// lines. For a/b/Foo it is Foo; a URL with no slash gives -1 + 1 = 0, so the whole URL
			// is kept.
			var apiNameOrigin = "";
			try
			{
                apiNameOrigin = url.Substring(url.LastIndexOf('/') + 1);
			}catch{}
            bool isLog = false;
			// Request logging is on only when the URL contains none of eight stored substrings.
			// isLog also decides whether the reply is logged later, so both log lines appear
			// together or not at all.
			if(!url.Contains(StringStore.Get(-1685391465 ^ -1685412667)) && !url.Contains(StringStore.Get(unchecked(789247299 + 1582116951) ^ -1923582452)) && !url.Contains(StringStore.Get(484895596 << 5 ^ -1663222218)) && !url.Contains(StringStore.Get(1997126448 << 1 ^ -300735104)) && !url.Contains(StringStore.Get(-932806319 ^ -932784809)) && !url.Contains(StringStore.Get(-104300599 >> 3 ^ -13018147)) && !url.Contains(StringStore.Get(1928929754 - 2058441276 ^ -129531102)) && !url.Contains(StringStore.Get(690667308 ^ 616605318 ^ 233458368)))
			{
                isLog = true;
                Log4NetService.NotesToFile(StringStore.Get(713948520 ^ 713926946) + apiNameOrigin + StringStore.Get(~839929959 ^ -839910454) + JsonConvert.SerializeObject(tempdiccopy));
			}
			
			
            // Must run before the reply is parsed with JsonSeriSetting further down, because the
            // settings object is only created on the first call.
            SetJsonSetting();
            // A Constants.HttpTimeOut other than 10 overrides whatever the caller passed. Only
            // when it is 10 does the caller's value apply, with 0 meaning 10. For HttpTimeOut 30
            // and a caller value of 5 the request uses 30; for HttpTimeOut 10 it uses 5, and a
            // caller passing 0 gets 10.
            if (Constants.HttpTimeOut != 10)
            {
                timeout = Constants.HttpTimeOut;
            }
            else
            {
                timeout = timeout == 0 ? 10 : timeout;
			}
			
			// Both values come from the caller's dictionary, not the built copy. TryGetValue
			// leaves them null when the key is absent, which the IsNullOrWhiteSpace checks below
			// treat as not supplied. sflag switches on the WebException recovery; sflag together
			// with methodname switches on exception recording.
			string methodname="";
			dicParam.TryGetValue(StringStore.Get(1636610495 ^ 1636623833),out methodname);
			string sflag="";
			dicParam.TryGetValue(StringStore.Get(431475777 ^ 431479353),out sflag);
			
            string resjson = "";
            try
            {
				
                // Keys and values were taken from the same dictionary, so their arrays line up
                // index by index for HttpUtils.request.
                resjson = HttpUtils.request(url, keysArray, valuesArray, timeout);
                if (!string.IsNullOrWhiteSpace(resjson))
				{
					// The cast requires a JSON object. A reply that parses to an array or a plain
					// value throws InvalidCastException here, which the general catch rethrows to
					// the caller.
					JObject robj=(JObject)JsonConvert.DeserializeObject(resjson);
					// When the reply carries the stored field with the stored value, an empty
					// message is sent through MVVM Light's default Messenger under a stored token.
					// Messenger delivers synchronously, so recipients finish before the parameters
					// are rebuilt. The rebuild reads CommBusiness fields such as stoken again and
					// recomputes the signature. The request is then sent exactly once more, and
					// its reply is accepted without the same check.
					if(robj[StringStore.Get(1266547126 ^ 1266545150)]!=null && ((object)robj[StringStore.Get(-1679635360 ^ -1679637464)]).ToString().Equals(StringStore.Get(~839929959 ^ -839910628)))
					{
						GalaSoft.MvvmLight.Messaging.Messenger.Default.Send("", StringStore.Get(-849667580 ^ -849654108));
						
						var rebuiltParams = BuildRequestParams(dicParam);
						tempdiccopy= rebuiltParams.Item1;
						keysArray=rebuiltParams.Item2;
						valuesArray=rebuiltParams.Item3;
					
						
                        resjson = HttpUtils.request(url, keysArray, valuesArray, timeout);
					}
				}
            }
            catch (WebException cwex)
            {
                // Recovery runs only when the caller supplied sflag and the URL lacks a stored
                // substring; otherwise the WebException is rethrown. The try count comes from
                // another key of the caller's dictionary and defaults to 1 when missing or blank.
                // A non-numeric value makes int.Parse throw FormatException inside this handler,
                // and the sibling catch below does not intercept it.
                if (!url.Contains(StringStore.Get(1676312322 ^ 1676290992)) && !string.IsNullOrWhiteSpace(sflag))
                {
					string times="";
			        dicParam.TryGetValue(StringStore.Get(-292534406 ^ -292531732),out times);
					int httpreconnectnums=string.IsNullOrWhiteSpace(times)?1:int.Parse(times);
					BusunessResult qsb=null;
					// Each try asks QuerySynResult for a result under sflag and stops at the first
					// success. It sleeps 3000 ms only between failed tries, not after the last. A
					// count of 3 means up to three queries and 6 seconds of sleep on the calling
					// thread. A count of 0 or below runs no query, leaves qsb null and ends in the
					// rethrow.
					for(int trycount=1;trycount<=httpreconnectnums;trycount++)
					{
						Log4NetService.NotesToFile(StringStore.Get(-1119325753 ^ -1119345389) + apiNameOrigin +StringStore.Get(-1439680075 >> 6 ^ -22506438) + sflag + StringStore.Get(-2120736687 ^ -2120714921) + trycount.ToString() + StringStore.Get(unchecked(-1223626350 + -649033192) ^ -1872679240));
						qsb = QuerySynResult(sflag);
						if (qsb.Success)
						{
							break;
						}
						else
						{
							if(trycount<httpreconnectnums)
							{
							System.Threading.Thread.Sleep(3000);
							}
						}
					}
					// On success, the Message of the query result replaces resjson. That is the
					// full reply text of the query call, and the method continues as if the
					// original request had returned it.
					if (qsb != null && qsb.Success)
					{
						resjson = qsb.Message;
						Log4NetService.NotesToFile(StringStore.Get(1994776048 ^ 1994754340) + apiNameOrigin + StringStore.Get(-1190566427 ^ -1190579911) + sflag + StringStore.Get(unchecked(-(856800979)) ^ -856812515) + resjson);
						
					}
					else
					{
						// resjson is still empty here unless the first send returned and the
						// resend threw, in which case it holds the first reply. The original
						// WebException is then rethrown.
						Log4NetService.NotesToFile(StringStore.Get(826880235 ^ 826893375) + apiNameOrigin + StringStore.Get(-1543300427 ^ -1543287191) + sflag + StringStore.Get(-512849076 ^ -512827890));
						Log4NetService.NotesToFile(StringStore.Get(-1407081341 ^ -1407061545) + apiNameOrigin + StringStore.Get(~-287026242 ^ 287045651) + resjson);
						throw cwex;
					}
					
                }
                else
                {
                    throw cwex;
                }
            }
            catch (Exception ex)
            {
                // Everything that is not a WebException, including a failed cast of the reply,
                // goes straight back to the caller, and nothing below runs.
                throw ex;
            }

            if (isLog)
            {
                Log4NetService.NotesToFile(StringStore.Get(-1910391437 ^ -1910380505) + apiNameOrigin + StringStore.Get(-1781418102 ^ -1781406760) + resjson);
			}
			
			// Exception recording needs a non-empty reply, both sflag and methodname, and
			// isSeverDbTimeOut true on the parsed reply. OnLineExceptionBusiness.AddException then
			// stores the method name, the URL, the caller's unsigned dictionary as JSON, and
			// sflag. After a successful recovery, the reply tested is the one from QuerySynResult.
			if(!string.IsNullOrWhiteSpace(resjson) && !string.IsNullOrWhiteSpace(sflag) && !string.IsNullOrWhiteSpace(methodname) && isSeverDbTimeOut((JObject)JsonConvert.DeserializeObject(resjson,JsonSeriSetting)))
			{
				new OnLineExceptionBusiness().AddException(methodname,url,JsonConvert.SerializeObject(dicParam),sflag);
			}
			
			// Updated only when the method reaches its end, so gate returns and rethrown
			// exceptions leave the previous time in place.
			LastZMHttpRequestTime=DateTime.Now;
			
			
            return resjson;
        }
		
		/// <summary>
		/// Deep-clones the caller's dictionary so the common fields and sign are never written into
		/// it, which lets ZMHttpRequest build twice from the same input. Fields are added with Add,
		/// which throws ArgumentException if the caller already used that key. The three additions
		/// behind ContainsKey checks are skipped when the checked key is already present.
		/// </summary>
		static Tuple<Dictionary<string,string>,string[],string[]> BuildRequestParams(Dictionary<string, string> param)
		{
			Dictionary<string, string> tempdiccopy = param.DeepClone();
			//加入公共参数开始
			var privatekey = GetPrivateKey();
			// The first common entry carries a fixed StringStore text; the SPID is added as its
			// decimal string.
			tempdiccopy.Add(StringStore.Get(1696255132 >> 1 ^ 848114450), StringStore.Get(397519797 ^ 397541081));
			tempdiccopy.Add(StringStore.Get(-1570900418 >> 2 ^ -392746757), CommBusiness.GetSPID().ToString());
			
			if (!tempdiccopy.ContainsKey(StringStore.Get(2065217485 << 1 ^ -164538326)))
			{
				tempdiccopy.Add(StringStore.Get(434997628 ^ 435011276), CommBusiness.GetLoginUserId());
			}
			if (!tempdiccopy.ContainsKey(StringStore.Get(501959223 ^ 501948343)))
			{
				tempdiccopy.Add(StringStore.Get(-1119325753 ^ -1119345593), CommBusiness.GetSID().ToString());
			}
			
			tempdiccopy.Add(StringStore.Get(690667308 ^ 616605318 ^ 233458720), CommBusiness.GetHWUniqueID());
			tempdiccopy.Add(StringStore.Get(unchecked(-(1924785214)) ^ -1924772256), CommBusiness.GetHWUniqueIDNew());
			tempdiccopy.Add(StringStore.Get(1994776048 ^ 1994754096), CommBusiness.GetMachineName());
			// stoken is read on every build, so the resend in ZMHttpRequest signs whatever value
			// it holds then. A null stoken signs as empty text.
			tempdiccopy.Add(StringStore.Get(-247931194 ^ -247952610), CommBusiness.stoken);
			
			// The version entry is added only when the checked key is absent, taking
			// CommBusiness.BuiltinVersion.
			if (!tempdiccopy.ContainsKey(StringStore.Get(1211420009 >> 4 ^ 75700528)))
			{
				var versionname = CommBusiness.BuiltinVersion;
				tempdiccopy.Add(StringStore.Get(647838978 ^ 647850212), versionname);
			}
			//加入公共参数结束
			
			Dictionary<string, string> tempdic = new Dictionary<string, string>(tempdiccopy);
			// tempdic is a shallow copy taken before signing, from which one entry is removed when
			// a checked key is present. It becomes Item1 and is used only for the request log.
			// tempdiccopy keeps every entry and is what gets signed and sent.
			if(tempdic.ContainsKey(StringStore.Get(1636610495 ^ 1636623463)))
			{
				tempdic.Remove(StringStore.Get(1676312322 ^ 1676290778));
			}
			// 签名
            var signStr = BuildSignString(tempdiccopy);
            // The signature covers every entry, including the common fields. It is added only
            // after being computed, so the sign entry is never part of the signed text.
            var sign = SignHmacMd5(privatekey, signStr);
			//计算签名
			tempdiccopy.Add(StringStore.Get(576088632 ^ 576077772), sign);
			//加入签名参数 完成总的参数，接下来对参数进行序列化

			//进行序列化
			var keysArray=tempdiccopy.Keys.ToArray();
			// Both arrays come from the same unchanged dictionary, so index i of keysArray pairs
			// with index i of valuesArray.
			var valuesArray=tempdiccopy.Values.ToArray();
			
			
			Tuple<Dictionary<string,string>,string[],string[]> builtParams=new Tuple< Dictionary<string, string>,string[],string[]>(tempdic,keysArray,valuesArray);
			
			return builtParams;
		}

		/// <summary>
		/// Creates JsonSeriSetting once and installs a factory as Json.NET's DefaultSettings; the
		/// factory sets NullValueHandling.Ignore on that shared object each time it runs. After the
		/// first request, every JsonConvert call in the process that relies on default settings
		/// omits null properties. That includes the SerializeObject calls that build parameters and
		/// gate replies.
		/// </summary>
		private static void SetJsonSetting()
		{
			if (JsonSeriSetting == null)
            {
                JsonSeriSetting = new JsonSerializerSettings();
                JsonConvert.DefaultSettings = () =>
                {
                    JsonSeriSetting.NullValueHandling = NullValueHandling.Ignore;
                    return JsonSeriSetting;
                };
            }
		}

        /// <summary>
        /// Starts at the time the class is first initialized and moves forward only when a
        /// ZMHttpRequest call runs to its end.
        /// </summary>
        public static DateTime LastZMHttpRequestTime = DateTime.Now;

        /// <summary>
        /// Stays null until the first ZMHttpRequest calls SetJsonSetting; after that it is the same
        /// object Json.NET's default settings return.
        /// </summary>
        public static JsonSerializerSettings JsonSeriSetting = null;

        /// <summary>
        /// 查询异步结果
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static BusunessResult QuerySynResult(string id)
        {
            // Asks the server for a result stored under id, going through ZMHttpRequest like any
            // other call, so the gates apply and a gate warning simply fails isSuccess. Every
            // exception is swallowed, so the caller sees only bSuc false. Message carries the raw
            // reply text, which ZMHttpRequest's recovery returns in place of the lost reply.
            bool bSuc = false;
            JObject resultobject = null;
            var resultMessage = "";
            Dictionary<string, string> param = new Dictionary<string, string>();
            param.Add(StringStore.Get(-1948111527 ^ -1948115213), id);
            var url = Constants.SERVER_URL  + StringStore.Get(-921180648 ^ -921193814);
            try
            {
                //发送HTTP请求
                resultMessage = ZMHttpRequest(url, param);
                //检查是否请求成功
                if (!string.IsNullOrWhiteSpace(resultMessage))
                {
                    resultobject = (JObject)JsonConvert.DeserializeObject(resultMessage, JsonSeriSetting);
                    if (isSuccess(resultobject))
                    {
                        bSuc = true;
                    }
                }
            }
            catch
            {
            }
            return new BusunessResult(bSuc, resultMessage, resultobject);
        }
		
		/// <summary>
		/// The success test used by most callers: true only when the stored field exists and its
		/// ToString equals the stored text. A JValue string prints without quotes and a number
		/// prints as its digits, so a string and a number with the same digits both pass. A missing
		/// field gives false; a null obj throws NullReferenceException.
		/// </summary>
		public static bool isSuccess(JObject obj)
        {
            JToken jt = obj[StringStore.Get(1102106503 ^ 1102111197)];
            if (jt != null)
            {
                if (StringStore.Get(238832037 ^ 238830835).Equals(((object)jt).ToString()))
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Same comparison as isSuccess, using its own pair of StringStore field name and expected
        /// text.
        /// </summary>
        public static bool isSuccessOne(JObject obj)
        {
            JToken jt = obj[StringStore.Get(unchecked(789247299 + 1582116951) ^ -1923609664)];
            if (jt != null)
            {
                if (StringStore.Get(-1986725300 ^ -1986724382).Equals(((object)jt).ToString()))
                {
                    return true;
                }
            }
            return false;
        }

		/// <summary>
		/// Same comparison again, with its own stored field and text. ZMHttpRequest uses a true
		/// result to decide whether to record the call through OnLineExceptionBusiness.
		/// </summary>
		public static bool isSeverDbTimeOut(JObject obj)
		{
            JToken jt = obj[StringStore.Get(unchecked(-2077579647 + 781346774) ^ -1296228339)];
            if (jt != null)
            {
                if (StringStore.Get(836361634 ^ 836340642).Equals(((object)jt).ToString()))
                {
                    return true;
                }
            }
            return false;
		}
        /// <summary>
        /// 检查网络状况
        /// </summary>
        /// <returns></returns>
        public static Boolean IsHttpOnline()
        {
            // Goes through ZMHttpRequestLoading, so the calling thread waits and a wait dialog may
            // appear. The 10 passed as timeout is itself replaced whenever Constants.HttpTimeOut
            // is not 10. Only an isSuccess reply counts as online; a gate warning, a failure reply
            // or an exception all return false, and each is logged.
            Boolean bOnLine = false;

            try
            {
                var dicParam = new Dictionary<string, string>();
                var url = Constants.SERVER_URL  + StringStore.Get(~-1246032664 ^ 1246012701);
                string resMsg = ZMHttpRequestLoading(url, dicParam, StringStore.Get(282615191 ^ 282594237), 10);
                if (!string.IsNullOrWhiteSpace(resMsg))
                {
                    JObject joResult = (JObject) JsonConvert.DeserializeObject(resMsg);
                    if (isSuccess(joResult))
                    {
                        bOnLine = true;
                    }
                    else
                    {
                        Log4NetService.NotesToFile(url+StringStore.Get(-1860219744 ^ -1860232548) + ((object)joResult[StringStore.Get(~1825653853 ^ -1825655830)]).ToString());
                    }

                }
            }
            catch (Exception err)
            {
                Log4NetService.NotesToFile(StringStore.Get(unchecked(-2077579647 + 781346774) ^ -1296213985) + err.Message);
            }

            return bOnLine;
        }
		
		
        /// <summary>
        /// 更新服务器异步数据已更新客户端
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static void UpdateServerUpLoadFlag(string id)
        {
            // Sends id to a stored path. The reply is ignored and an exception is only logged, so
            // callers cannot tell whether the server accepted it.
            Dictionary<string, string> param = new Dictionary<string, string>();
            param.Add(StringStore.Get(1069091559 ^ 1069112505), id);
            var url = Constants.SERVER_URL  + StringStore.Get(-1294168018 ^ -1294154176);
            try
            {
                //发送HTTP请求
                ZMHttpRequest(url, param);
            }catch(Exception err)
            {
                Log4NetService.NotesToFile(StringStore.Get(~-1246032664 ^ 1246012813) + err.Message);
            }
        }
        /// <summary>
        /// 获取异步参数
        /// </summary>
        /// <returns></returns>
        public static string GetSynQueryResultID()
        {
            // The parts are joined without separators, so the length of the result varies with
            // each part. While the CommBusiness values stay the same, two calls differ only
            // through GetTimeStamp and the five characters from GetRandomString.
            return CommBusiness.GetSPID().ToString() + CommBusiness.GetSID().ToString() + CommBusiness.GetMachNo() + CommBusiness.GetTimeStamp() + CommBusiness.GetRandomString(5);
        }
        /// <summary>
        /// 更新 服务器的参数
        /// </summary>
        /// <returns></returns>
        public static void UpdateServerParam(List<t_bi_parameter> list)
        {
            // The whole list goes out as one JSON string under a single key, serialized with
            // whatever Json.NET default settings are installed. The reply is only logged, and
            // errors are logged but never thrown.
            var msg = "";
            try
            {
                Dictionary<string, string> param = new Dictionary<string, string>();
                string str_list = JsonConvert.SerializeObject(list);
                param.Add(StringStore.Get(282615191 ^ 282613123), str_list);
                msg = ZMHttpRequest(Constants.SERVER_URL + StringStore.Get(-2120736687 ^ -2120714621), param);
                Log4NetService.NotesToFile(StringStore.Get(871537072 ^ 871550640) + msg);
            }
            catch (Exception err)
            {
                Log4NetService.NotesToFile(StringStore.Get(1040539227 ^ 1875105865 ^ 1371984128) + err.Message);
            }
        }
		
		
		
		/// <summary>
		/// Runs ZMHttpRequest on the BusLoadingWait background worker while the calling thread
		/// spins until TimeOutService reports a timeout or resjson is set. The modal dialog appears
		/// only if the reply has not arrived by then. A false dialog result turns the reply into an
		/// empty string, which every caller treats as no reply. An exception from the worker is
		/// kept and rethrown here on the calling thread after the wait.
		/// </summary>
		public static string ZMHttpRequestLoading(string url, Dictionary<string, string> dicParam, string loadingtext = "", int timeout = 0)
        {
            string resjson = null;

			// A blank loadingtext falls back to a StringStore text.
			if (string.IsNullOrWhiteSpace(loadingtext))
			{
				loadingtext=StringStore.Get(unchecked(-(706984894)) ^ -706997384);
			}
            Exception exception = null;
            BusLoadingWait busLoadW = new BusLoadingWait(loadingtext);
            busLoadW.BWAsyn.DoWork += delegate (object s, DoWorkEventArgs e)
            {
                try
                {
                    // A timeout of 0 calls ZMHttpRequest without one, which is the same as passing
                    // 0: its timeout rule then uses 10 or Constants.HttpTimeOut.
                    if(timeout!=0)
					{
						resjson = ZMHttpRequest(url, dicParam, timeout);
					}
					else
					{
						resjson = ZMHttpRequest(url, dicParam);
					}
                }
                catch (Exception ex)
                {
                    exception = ex;
                }
            };
            busLoadW.RunBWAsyn();

            TimeOutService timeOut = new TimeOutService(1);
            while (true)
            {
                if (timeOut.isTimeOut() || resjson != null)
                {
                    break;
                }
            }
            // If the worker threw, resjson stays null, so the spin lasts until the timeout and the
            // dialog is shown before the exception is rethrown. A null dialog result leaves
            // resjson as the worker set it.
            if(resjson==null)
            {
                var dialogResult = busLoadW.ShowDialog();
                if (dialogResult == false)
                {
                    resjson = "";
                }
            }

            if (exception != null)
            {
                throw exception;
            }

            return resjson;
        }
		
        /// <summary>
        /// 检查版本
        /// </summary>
        /// <param name="version"></param>
        /// <returns></returns>
        public static versioninfo CheckVersion(string version,string appid = "10000")
        {
            // Returns the details of a version newer than version, or null. The account type and
            // one request value are fixed StringStore texts.
            versioninfo vsobj = null;
			string acctype = StringStore.Get(-232094054 << 5 ^ 1162927638);
            try
            {
				Dictionary<string, string> param = new Dictionary<string, string>();
                param.Add(StringStore.Get(~-287026242 ^ 287046429), appid);
                param.Add(StringStore.Get(-2106707149 << 6 ^ -1685283926), StringStore.Get(unchecked(-974022258 - -393099331) ^ -580921729));
                param.Add(StringStore.Get(-1138079237 ^ -1138090979), version);
                param.Add(StringStore.Get(-1750640364 ^ -1750659434), acctype);
                String resjson = ZMHttpRequest(Constants.SERVER_URL  +StringStore.Get(-1785827862 ^ -508095947 ^ 1949902923), param);
                if (!string.IsNullOrWhiteSpace(resjson))
                {

                    JObject obj = (JObject)JsonConvert.DeserializeObject(resjson);
                    if (isSuccess(obj))
                    {
                        if (obj[StringStore.Get(1692260050 ^ 1692262086)] != null)
                        {
                            JArray jarray = (JArray)(obj[StringStore.Get(-1527110219 ^ -1527108191)]);
                            // Each entry whose code exceeds version overwrites vsobj, so the last
                            // qualifying entry in array order wins, not the highest. With version
                            // 5 and codes 7 then 6, the result describes 6. A non-numeric version
                            // or code throws inside Convert.ToInt32; the catch logs it and returns
                            // whatever vsobj holds.
                            foreach (JToken jo in jarray)
                            {
                                JObject jobject = (JObject)jo;
                                JToken jver = jobject[StringStore.Get(-1439680075 >> 6 ^ -22506240)];
                                if (jver != null && Convert.ToInt32(jver) > Convert.ToInt32(version))
                                {
                                    vsobj = new versioninfo();
                                    vsobj.vcode = Convert.ToInt32(jver);
                                    // If the name or address field is absent, the ToString call
                                    // throws and the catch logs it. The already created vsobj is
                                    // then returned with only vcode set. The remaining fields are
                                    // copied only when their guard finds them present, and
                                    // forceupdate must parse as an integer.
                                    vsobj.vname = ((object)jobject[StringStore.Get(555177025 ^ 555156357)]).ToString();
                                    vsobj.updateaddress = ((object)jobject[StringStore.Get(~-287026242 ^ 287046547)]).ToString();
                                    if (jobject[StringStore.Get(1255632062 ^ 1255619406)] != null && !string.IsNullOrWhiteSpace(((object)jobject[StringStore.Get(-1138079237 ^ -1138090485)]).ToString()))
                                    {
                                        vsobj.forceupdate = Convert.ToInt32(((object)jobject[StringStore.Get(1040539227 ^ 1875105865 ^ 1371984354)]).ToString());
                                    }
									if (jobject[StringStore.Get(780782044 >> 1 ^ 390378282)] != null && !string.IsNullOrWhiteSpace(((object)jobject[StringStore.Get(431475777 ^ 431463301)]).ToString()))
                                    {
                                        vsobj.cname = ((object)jobject[StringStore.Get(893741503 ^ 893730427)]).ToString();
                                    }
                                    if (jobject[StringStore.Get(-1218326953 ^ -1218341283)] != null && !string.IsNullOrWhiteSpace(((object)jobject[StringStore.Get(-1685391465 ^ -1685409891)]).ToString()))
                                    {
                                        vsobj.size = ((object)jobject[StringStore.Get(unchecked(-852928374 - -613723239) ^ -239182597)]).ToString();
                                    }
                                    if (jobject[StringStore.Get(-1785827862 ^ -508095947 ^ 1949919667)] != null)
                                    {
                                        vsobj.remark = ((object)jobject[StringStore.Get(52761169 ^ 52757565)]).ToString();
                                    }
                                    if (jobject[StringStore.Get(-1785827862 ^ -508095947 ^ 1949902793)] != null)
                                    {
                                        vsobj.updateinfo = ((object)jobject[StringStore.Get(1994776048 ^ 1994753510)]).ToString();
                                    }
                                }
                            }
                        }
                    }
                }

            }
            catch (Exception err)
            {
                Log4NetService.NotesToFile(StringStore.Get(-1407081341 ^ -1407058771) + err.Message);
            }
            return vsobj;
        }
        /// <summary>
        /// 检查版本
        /// </summary>
        /// <param name="version"></param>
        /// <returns></returns>
        public static BusunessResult getAllVersion(string version,string appid = "10000")
        {
            // Success depends only on isSuccess. bSuc is set before the two arrays are read, so a
            // deserialization error still returns true with whichever list was already filled.
            // Errors are swallowed without logging, and msg is always empty.
            bool bSuc = false;
            var msg = "";
            List<sys_version_Model> list = new List<sys_version_Model>();
            List<sys_version_Model> list_new = new List<sys_version_Model>();
			
            try
            {
                Dictionary<string, string> param = new Dictionary<string, string>();
                param.Add(StringStore.Get(987839859 ^ 987851311), appid);
                param.Add(StringStore.Get(397519797 ^ 397540575), StringStore.Get(-1679635360 ^ -1679635506));
                param.Add(StringStore.Get(555177025 ^ 555155879), version);
                String resjson = ZMHttpRequest(Constants.SERVER_URL  + StringStore.Get(1266547126 ^ 1266524552), param);
                if (!string.IsNullOrWhiteSpace(resjson))
                {
                    JObject obj = (JObject)JsonConvert.DeserializeObject(resjson);
                    if (isSuccess(obj))
                    {
						bSuc = true;
                        // Each list field is read as text and deserialized into
                        // List<sys_version_Model>; a missing or blank field leaves its list empty.
                        // list_new is passed to BusunessResult before list.
                        var n_vers_array = obj[StringStore.Get(-1785827862 ^ -508095947 ^ 1949923275)] == null ? "" : ((object)obj[StringStore.Get(-1910391437 ^ -1910393497)]).ToString();
                        if (!string.IsNullOrWhiteSpace(n_vers_array))
                        {
                            list_new = (JsonConvert.DeserializeObject<List<sys_version_Model>>(n_vers_array)).ToList();
                        }

                        var vers_array = obj[StringStore.Get(-520848878 ^ -520865534)] == null ? "" : ((object)obj[StringStore.Get(-1685391465 ^ -1685408633)]).ToString();
                        if (!string.IsNullOrWhiteSpace(vers_array))
                        {
                            list = (JsonConvert.DeserializeObject<List<sys_version_Model>>(vers_array)).ToList();
                        }
                    }
                }

            }
            catch
            {
            }
            return new BusunessResult(bSuc, msg, list_new, list);
        }
		
		/// <summary>
        /// 更新登录账号的版本号
        /// </summary>
        /// <param name="vcode"></param>
        /// <returns></returns>
        public static void UpdateAccountVer(int vcode,string appid = "10000")
        {
			// Reports vcode for the last login account, together with appid and a fixed stored
			// value. The reply is ignored and failures are only logged.
			Dictionary<string, string> param = new Dictionary<string, string>();
            param.Add(StringStore.Get(-1119325753 ^ -1119344213), CommBusiness.GetLastLoginAccount());
            param.Add(StringStore.Get(2137048806 ^ 1713422332 ^ 423636220), vcode.ToString());
            param.Add(StringStore.Get(-1138079237 ^ -1138090329), appid);
            param.Add(StringStore.Get(-1679635360 ^ -1679647990), StringStore.Get(1676312322 ^ 1676310700));
            var url = Constants.SERVER_URL  + StringStore.Get(576088632 ^ 576074310);
            try
            {
                ZMHttpRequest(url, param);
            }
            catch (Exception err)
            {
                Log4NetService.NotesToFile(StringStore.Get(-366347155 ^ -366369577) + err.Message);
            }
        }

        public static string MultiTableUpdate(string data, string hand, string prnflag)
        {
            // Passes Constants.UpdateDataTimeOut, which ZMHttpRequest honours only while
            // Constants.HttpTimeOut is 10. The raw reply is returned for the caller to parse; on
            // an exception it is logged and the empty string is returned.
            string msg = "";
            try
            {
                Dictionary<string, string> param = new Dictionary<string, string>();
                param.Add(StringStore.Get(-1679635360 ^ -1679637388), data);
                param.Add(StringStore.Get(434997628 ^ 435016090), hand);
                param.Add(StringStore.Get(unchecked(-(706984894)) ^ -706982240), prnflag);
                msg = ZMHttpRequest(Constants.SERVER_URL  + StringStore.Get(501959223 ^ 501945029), param, Constants.UpdateDataTimeOut);
            }
            catch (Exception err)
            {
                Log4NetService.NotesToFile(StringStore.Get(397519797 ^ 397537937) + err.Message);
            }

            return msg;
        }
		
		public static void UpdateRegistByInfo()
        {
            // The address is the payment domain plus a stored path; test builds replace it
            // entirely with another stored string.
            var authstr = Constants.SERVER_DOMAIN_PayNAME + StringStore.Get(-1439680075 >> 6 ^ -22505040);
			
            if (CommBusiness.IsTestVersion)
            {
                authstr = StringStore.Get(342514137 ^ 342491223);
            }
            try
            {
                var dicParam = new Dictionary<string, string>();

                // systemParam and its StoreInfo must be set; otherwise the NullReferenceException
                // is caught and logged in full. Any parsed reply, successful or not, goes to
                // CommBusiness.SetRegistByInfo, since no isSuccess check is made.
                dicParam.Add(StringStore.Get(-1138079237 ^ -1138093673), CommBusiness.systemParam.StoreInfo.account);
                string resjson = ZMHttpRequest(authstr, dicParam);
                if (!string.IsNullOrWhiteSpace(resjson))
                {
                    JObject joResult = (JObject)JsonConvert.DeserializeObject(resjson, JsonSeriSetting);
                    if (joResult != null)
                    {
                        CommBusiness.SetRegistByInfo(joResult);
                    }
                }
            }
            catch (Exception err)
            {
                Log4NetService.NotesToFile(StringStore.Get(-849667580 ^ -849656844) + err.ToString());
            }
        }
		
		
		/// <summary>
        /// 检查最新版本，包含新版本
        /// </summary>
        /// <param name="appid"></param>
        /// <returns></returns>
        public static BusunessResult getLastestVersion(string appid = "10000")
        {
            // Keeps at most one model per type. Entries whose type field matches one stored value
            // become pos_vers, and entries matching the other become win_vers; a later entry of
            // the same type overwrites an earlier one. An absent or blank type field gives an
            // empty ytype, and such entries match neither. bSuc is true once the reply passes
            // isSuccess and has a non-blank list field, even if neither type is found.
            bool bSuc = false;
            var msg = "";
            sys_version_Model win_vers = null;
            sys_version_Model pos_vers = null;
            try
            {
               var acctype = StringStore.Get(unchecked(1626420551 - -1359527282) ^ -1309018857);
                Dictionary<string, string> param = new Dictionary<string, string>();
                param.Add(StringStore.Get(-1218326953 ^ -1218340597), appid);
                param.Add(StringStore.Get(unchecked(-(-760859389)) ^ 760847767), acctype);
                String resjson = ZMHttpRequest(Constants.SERVER_URL  + StringStore.Get(1994776048 ^ 1994754000), param);
                if (!string.IsNullOrWhiteSpace(resjson))
                {
                    JObject obj = (JObject)JsonConvert.DeserializeObject(resjson);
                    if (isSuccess(obj) && obj[StringStore.Get(484895596 << 5 ^ -1663212140)] != null && !string.IsNullOrWhiteSpace(((object)obj[StringStore.Get(1636610495 ^ 1636612523)]).ToString()))
                    {
						bSuc = true;
                        JArray jarray = (JArray)(obj[StringStore.Get(unchecked(789247299 + 1582116951) ^ -1923601010)]);
                        foreach (JToken jo in jarray)
                        {

                            JObject jobject = (JObject)jo;
                            var ytype = jobject[StringStore.Get(-2106707149 << 6 ^ -1685284030)] != null && !string.IsNullOrWhiteSpace(((object)jobject[StringStore.Get(-932806319 ^ -932784429)]).ToString()) ? ((object)jobject[StringStore.Get(472028495 >> 4 ^ 29523670)]).ToString() : ""; ;
                            if (ytype == StringStore.Get(-1856064154 ^ -1856063440))
                            {
                                pos_vers = JsonConvert.DeserializeObject<sys_version_Model>(((object)jobject).ToString());
                            }
                            else if (ytype == StringStore.Get(~839929959 ^ -839927724))
                            {
                                win_vers = JsonConvert.DeserializeObject<sys_version_Model>(((object)jobject).ToString());
                            }
                        }
                    }
                }

            }
            catch
            {
            }
            // pos_vers goes into BusunessResult before win_vers; exceptions are swallowed and msg
            // stays empty.
            return new BusunessResult(bSuc, msg, pos_vers, win_vers);
        }
		
		
		
        /// <summary>
        /// 检查账户余额
        /// </summary>
        /// <returns></returns>
        public static BusinessResult CheckUserDec(decimal amt,string userid=null)
        {
            // When userid is blank, the current user's id from systemParam is used. amt.ToString
            // formats with the current culture, so the decimal separator that is sent and signed
            // follows the machine's regional settings.
            bool bSuc = false;
            string strError = "";
			if(string.IsNullOrWhiteSpace(userid))
            {
				userid=CommBusiness.systemParam.SysUserModel.userid;
			}
            try
            {
                Dictionary<string, string> param = new Dictionary<string, string>();
                param.Add(StringStore.Get(-904316457 ^ -904299091), userid);
                param.Add(StringStore.Get(-1865159337 ^ -1865156949), amt.ToString());
            
                var url = Constants.SERVER_URL + StringStore.Get(1602672763 ^ 1602650671);

                string resjson = ZMHttpRequestLoading(url, param, StringStore.Get(~1825653853 ^ -1825644066), 10);
                if (!string.IsNullOrWhiteSpace(resjson))
                {
                    JObject obj = (JObject)JsonConvert.DeserializeObject(resjson, JsonSeriSetting);
                    if (isSuccess(obj))
                    {
                        bSuc = true;
                    }
                    else
                    {
                        // A failure reply's message field becomes strError. If that field is
                        // absent, the ToString call throws and the catch below puts the
                        // exception's message there instead.
                        strError = ((object)obj[StringStore.Get(-1789166820 ^ -1789168812)]).ToString();
                    }
                }
            }catch (Exception err)
            {
                strError = err.Message;
                Log4NetService.NotesToFile(StringStore.Get(555177025 ^ 555159273) + err.ToString());
            }
            // Returns BusinessResult, a different type from the BusunessResult the other methods
            // here return.
            return new BusinessResult(bSuc, strError);
        }

 /// <summary>
        /// 获取小票二维码
        /// </summary>
        /// <returns></returns>
        public static BusunessResult GetTicketQrCode(t_sale_master_tmpDto salemaster, List<t_sale_detail_tmpDto> saledetaillist, List<t_sale_paywayDto> paydetaillist)
        {
            // Null lists are replaced by a stored default text instead of being serialized. The
            // answer is nested: a field of the reply holds JSON text, a field of that object holds
            // JSON text again, and the innermost object holds the QR value. Each missing level
            // sets bSuc back to false with its own stored error text.
            bool bSuc = false;
            string strError = "";
            string qrresult = "";
            var str_saledetaillist = StringStore.Get(1692260050 ^ 1692240930);
            var str_paydetaillist = StringStore.Get(-1439680075 >> 6 ^ -22504938);
            if (saledetaillist != null)
            {
                str_saledetaillist = JsonConvert.SerializeObject(saledetaillist);
            }
            if (paydetaillist != null)
            {
                str_paydetaillist = JsonConvert.SerializeObject(paydetaillist);
            }
            Dictionary<string, string> param = new Dictionary<string, string>();
            param.Add(StringStore.Get(unchecked(-1223626350 + -649033192) ^ -1872662114), salemaster.billno);
            // createtime is formatted with a stored format string; amt is formatted with the
            // current culture.
            param.Add(StringStore.Get(unchecked(-1223626350 + -649033192) ^ -1872682670), salemaster.createtime.ToString(StringStore.Get(unchecked(-(856800979)) ^ -856797843)));
            param.Add(StringStore.Get(~-1083981225 ^ 1083975252), salemaster.amt.ToString());
            param.Add(StringStore.Get(-998109428 ^ -998091774), str_saledetaillist);
            param.Add(StringStore.Get(~875850639 ^ -875835566), str_paydetaillist);
            var url = Constants.SERVER_URL + StringStore.Get(-366347155 ^ -366368935);
            Log4NetService.NotesToFile(StringStore.Get(1997126448 << 1 ^ -300733154) + url);
            try
            {
                //发送HTTP请求
                var resultMessage = ZMHttpRequest(url, param);
                //检查是否请求成功
                if (!string.IsNullOrWhiteSpace(resultMessage))
                {
                    Log4NetService.NotesToFile(StringStore.Get(-1948111527 ^ -1948092735) + resultMessage);
                    JObject resultobject = (JObject)JsonConvert.DeserializeObject(resultMessage, JsonSeriSetting);
                    if (isSuccess(resultobject))
                    {
                        bSuc = true;
                        if (resultobject[StringStore.Get(1062701075 ^ 1062699015)] != null && !string.IsNullOrWhiteSpace(((object)resultobject[StringStore.Get(unchecked(-(856800979)) ^ -856798919)]).ToString())) 
						{
                            JObject jsonobject = (JObject)JsonConvert.DeserializeObject(((object)resultobject[StringStore.Get(unchecked(-974022258 - -393099331) ^ -580920891)]).ToString(), JsonSeriSetting);
							
                            if (jsonobject[StringStore.Get(~-1629614058 ^ 1629598809)] != null && !string.IsNullOrWhiteSpace(((object)jsonobject[StringStore.Get(555177025 ^ 555159537)]).ToString()))
                            {
								JObject jsonobjecttwo = (JObject)JsonConvert.DeserializeObject(((object)jsonobject[StringStore.Get(-263865822 ^ -263855726)]).ToString(), JsonSeriSetting);
								if (jsonobjecttwo[StringStore.Get(-222786035 ^ -222767665)] != null)
                                {
                                    qrresult = ((object)jsonobjecttwo[StringStore.Get(1511440569 << 1 ^ -1272063312)]).ToString();

                                }
                                else
                                {
                                    bSuc = false;
                                    strError = StringStore.Get(-1190566427 ^ -1190576635);
                                }
                            }
                            else
                            {
                                bSuc = false;
                                strError = StringStore.Get(-1948111527 ^ -1948092753);
                            }
                        }
                        else
                        {
                            bSuc = false;
                            strError = StringStore.Get(unchecked(1291443137 + 59980725) ^ 1351437440);
                        }
						
                    }
                    else
                    {
                        // When isSuccess fails, the reply's stored message field becomes strError.
                        // Exceptions set strError without being logged.
                        strError = ((object)resultobject[StringStore.Get(-921180648 ^ -921178544)]).ToString();
                    }
                }
            }
            catch (Exception err)
            {
                strError = err.Message;
            }
            return new BusunessResult(bSuc, strError, qrresult);
        }
		
		
				
		/// <summary>
		/// Sends scontentlist as one JSON string. Returns the dictionary decoded from a stored
		/// field of the reply, or an empty dictionary when the call fails, the reply is not
		/// successful, the field is blank, or anything throws.
		/// </summary>
		public static Dictionary<string, string> GetServerPYMList(Dictionary<string, string> scontentlist)
        {
            string resmessage = "";
            Dictionary<string, string> mingyilist = new Dictionary<string, string>();
            Dictionary<string, string> param = new Dictionary<string, string>();
            param.Add(StringStore.Get(1994776048 ^ 1994778696), JsonConvert.SerializeObject(scontentlist));
            var url = Constants.SERVER_URL  + StringStore.Get(1050943203 ^ 1050952431);
            try
            {
                resmessage = ZMHttpRequest(url, param);
                if (!string.IsNullOrWhiteSpace(resmessage))
                {
                    JObject obj = (JObject)JsonConvert.DeserializeObject(resmessage);
                    if (isSuccess(obj) && obj[StringStore.Get(-512849076 ^ -512851112)] != null && !string.IsNullOrWhiteSpace(((object)obj[StringStore.Get(1997126448 << 1 ^ -300712332)]).ToString()))
                    {
                        resmessage = ((object)obj[StringStore.Get(1837317754 ^ 1837315694)]).ToString();
                        mingyilist = JsonConvert.DeserializeObject<Dictionary<string, string>>(resmessage);
                    }
                }
            }
            catch (Exception err)
            {
                resmessage = "";
                Log4NetService.NotesToFile(StringStore.Get(-512849076 ^ -512829684) + err.Message);
            }
            return mingyilist;
        }



        /// <summary>
        /// Goes through ZMHttpRequestLoading with timeout 10 and a stored wait text. Success comes
        /// from isSuccess; otherwise strError holds the reply's stored message field or the
        /// exception message.
        /// </summary>
        public static BusunessResult GetSMSCode(string phone,int smstype)
        {
            bool bSuc = false;
            string strError = "";
            try
            {
                Dictionary<string, string> param = new Dictionary<string, string>();
                param.Add(StringStore.Get(1114545942 ^ 1114555250), phone);
                param.Add(StringStore.Get(1102106503 ^ 1102091253), smstype.ToString());
                var url = Constants.SERVER_URL  + StringStore.Get(-1856064154 ^ -1856050718);

                string resjson = ZMHttpRequestLoading(url, param, StringStore.Get(-1543300427 ^ -1543289301), 10);
                if (!string.IsNullOrWhiteSpace(resjson))
                {
                    JObject obj = (JObject)JsonConvert.DeserializeObject(resjson, JsonSeriSetting);
                    if (isSuccess(obj))
                    {
                        bSuc = true;
                    }
                    else
                    {
                        strError = ((object)obj[StringStore.Get(~-1246032664 ^ 1246034783)]).ToString();
                    }
                }
            }
            catch (Exception err)
            {
                strError = err.Message;
                Log4NetService.NotesToFile(StringStore.Get(1050943203 ^ 1050952225) + err.ToString());
            }
            return new BusunessResult(bSuc, strError);
        }


        /// <summary>
        /// Runs only when OEMID is above zero. The address is SERVER_URL cut before the first
        /// occurrence of a stored substring, with a stored suffix added. If the substring is
        /// missing or at index 0, found is not above zero and SERVER_URL is used whole.
        /// </summary>
        public static void CheckOEM()
        {
            if (OEMService.OEMID > 0)
            {
                try
                {
                    var dicParam = new Dictionary<string, string>();
                    dicParam.Add(StringStore.Get(1067833832 >> 6 ^ 16697953), OEMService.OEMID.ToString());

                    var url  = Constants.SERVER_URL;
                    var found= url.IndexOf(StringStore.Get(1211420009 >> 4 ^ 75698626));
                    if(found>0)
					{
                        url=url.Substring(0,found)+StringStore.Get(893741503 ^ 893727897);
					}

                    string resjson = ZMHttpRequest(url, dicParam);
                    if (!string.IsNullOrWhiteSpace(resjson))
                    {
                        JObject joResult = (JObject)JsonConvert.DeserializeObject(resjson, JsonSeriSetting);
                        if (isSuccess(joResult))
                        {
                            // Only a successful reply with a non-blank field is decoded into
                            // t_oem_ModelDto and passed to OEMService.UpdateOEM. Failures and
                            // errors leave the current OEM data unchanged, and errors are logged.
                            var respjosn = joResult[StringStore.Get(1676312322 ^ 1676310294)] == null ? "" : ((object)joResult[StringStore.Get(434997628 ^ 434995560)]).ToString();
                            if (!string.IsNullOrWhiteSpace(respjosn))
                            {
                                t_oem_ModelDto oemobj = (t_oem_ModelDto)JsonConvert.DeserializeObject<t_oem_ModelDto>(respjosn);
                                if (OEMService.OEMID > 0)
                                {
                                    OEMService.UpdateOEM(oemobj);
                                }
                            }

                        }
                    }

                }
                catch (Exception err)
                {
                    Log4NetService.NotesToFile(StringStore.Get(-2106707149 << 6 ^ -1685286512) + err.ToString());
                }
            }
        }


        /// <summary>
        /// Same flow as GetSMSCode, sending phone and code. It makes a loading-dialog call with
        /// timeout 10, takes success from isSuccess, and otherwise puts the reply's stored message
        /// field or the exception message in strError.
        /// </summary>
        public static BusunessResult CheckSMSCode(string phone,string code)
        {
            bool bSuc = false;
            string strError = "";
            var dicParam = new Dictionary<string, string>();
            dicParam.Add(StringStore.Get(unchecked(-(-760859389)) ^ 760845977), phone);
            dicParam.Add(StringStore.Get(unchecked(-2101073589 + 1170429217) ^ -930647940), code);

            var url = Constants.SERVER_URL + StringStore.Get(-1785827862 ^ -508095947 ^ 1949901485);
            try
            {
                string resjson = ZMHttpRequestLoading(url, dicParam, StringStore.Get(836361634 ^ 836337714), 10);
                if (!string.IsNullOrWhiteSpace(resjson))
                {
                    JObject obj = (JObject)JsonConvert.DeserializeObject(resjson, JsonSeriSetting);
                    if (isSuccess(obj))
                    {
                        bSuc = true;
                    }
                    else
                    {
                        strError = ((object)obj[StringStore.Get(unchecked(-(-1909270108)) ^ 1909272084)]).ToString();
                    }
                }
            }
            catch (Exception err)
            {
                strError = err.Message;
                Log4NetService.NotesToFile(StringStore.Get(~192381085 ^ -192404778) + err.ToString());
            }
            return new BusunessResult(bSuc, strError);
        }


        /// <summary>
        /// The request carries billno and amt. The reply is unwrapped through the same three nested
        /// JSON levels as in GetTicketQrCode, and each missing level sets bSuc false with its own
        /// stored text.
        /// </summary>
        public static BusunessResult QueryTicketQrCode(t_sale_master_tmpDto salemaster, List<t_sale_detail_tmpDto> saledetaillist, List<t_sale_paywayDto> paydetaillist)
        {
            bool bSuc = false;
            string strError = "";
            string qrresult = "";

            Dictionary<string, string> param = new Dictionary<string, string>();
            param.Add(StringStore.Get(unchecked(-2077579647 + 781346774) ^ -1296235421), salemaster.billno);
            param.Add(StringStore.Get(-1522406894 << 5 ^ -1472374340), salemaster.amt.ToString());
            var url = Constants.SERVER_URL  + StringStore.Get(unchecked(-(1413198295)) ^ -1413213227);
            Log4NetService.NotesToFile(StringStore.Get(-1543300427 ^ -1543289611) + url);
            try
            {
                //发送HTTP请求
                var resultMessage = ZMHttpRequest(url, param);
                //检查是否请求成功
                if (!string.IsNullOrWhiteSpace(resultMessage))
                {
                    Log4NetService.NotesToFile(StringStore.Get(-520848878 ^ -520870840) + resultMessage);
                    JObject resultobject = (JObject)JsonConvert.DeserializeObject(resultMessage, JsonSeriSetting);
                    if (isSuccess(resultobject))
                    {
                        bSuc = true;
                        if (resultobject[StringStore.Get(unchecked(-(1413198295)) ^ -1413200323)] != null && !string.IsNullOrWhiteSpace(((object)resultobject[StringStore.Get(987839859 ^ 987837799)]).ToString()))
                        {
                            JObject jsonobject = (JObject)JsonConvert.DeserializeObject(((object)resultobject[StringStore.Get(397519797 ^ 397517729)]).ToString(), JsonSeriSetting);
                            if (jsonobject[StringStore.Get(~192381085 ^ -192404270)] != null && !string.IsNullOrWhiteSpace(((object)jsonobject[StringStore.Get(unchecked(-2077579647 + 781346774) ^ -1296214553)]).ToString()))
                            {
                                JObject jsonobjecttwo = (JObject)JsonConvert.DeserializeObject(((object)jsonobject[StringStore.Get(-1138079237 ^ -1138093493)]).ToString(), JsonSeriSetting);
                                if (jsonobjecttwo[StringStore.Get(unchecked(352927675 + 1733594756) ^ 2086508029)] != null)
                                {
                                    qrresult = ((object)jsonobjecttwo[StringStore.Get(-1407081341 ^ -1407058111)]).ToString();

                                }
                                else
                                {
                                    bSuc = false;
                                    strError = StringStore.Get(1692260050 ^ 1692240032);
                                }
                            }
                            else
                            {
                                bSuc = false;
                                strError = StringStore.Get(434997628 ^ 435017716);
                            }
                        }
                        else
                        {
                            bSuc = false;
                            strError = StringStore.Get(-1522406894 << 5 ^ -1472389944);
                        }
                    }
                    else
                    {
                        // Exceptions here also only set strError and are not logged.
                        strError = ((object)resultobject[StringStore.Get(-775989281 >> 1 ^ -387996761)]).ToString();
                    }
                }
            }
            catch (Exception err)
            {
                strError = err.Message;
            }
            return new BusunessResult(bSuc, strError, qrresult);
        }


    }
}
