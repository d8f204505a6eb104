/*
 * Sends HTTP and HTTPS requests to remote web APIs and returns the replies as strings, raw
 * responses or XML documents; it also installs certificates into Windows certificate stores.
 * Signed POST calls go through httpPost: it puts the Sign header value in the thread-static
 * paramString, calls CreatePostHttpResponse to build and send the body, reads the reply, then
 * aborts and clears the thread-static webRequest. The face-pay methods and the certificate methods
 * build their own requests, adding Stime, Nonce_str and Sign headers or a client certificate. Many
 * calls overwrite process-wide ServicePointManager settings, so the last caller's values apply to
 * later requests. Failure handling varies: some methods rethrow, some log and return an empty
 * string, and some return a "failed" text.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Collections.Generic;
using System.Web;
using System.Xml;
using SeviceLayer;

namespace ComBusinessLayer.WebApiBusiness
{
    /// <summary>
    ///  Description: Http工具
    /// </summary>
    public class HttpUtils
    {
        // http wx gzh use
        public static int UseSecurityProtocolFlag = 0;

        /// <summary>
        /// User agent sent by both POST builders, CreatePostHttpResponse and
        /// CreatePostHttpResponseWXFacePay.
        /// </summary>
        private static readonly string userAgent = "Mozilla/4.0 (compatible; MSIE 6.0; Windows NT 5.1; SV1; .NET CLR 1.1.4322)";
        /// <summary>
        /// Per-thread request created by CreatePostHttpResponse and aborted by the httpPost
        /// overloads after they read the body. Each thread sees only its own value, so a request
        /// from one thread is never aborted by another.
        /// </summary>
        [ThreadStatic]
        private static HttpWebRequest webRequest = null;
        /// <summary>
        /// Per-thread Sign header value that CreatePostHttpResponse reads. The httpPost overloads
        /// set it just before calling. A direct call to CreatePostHttpResponse uses whatever value
        /// the last call on the same thread left behind.
        /// </summary>
        [ThreadStatic]
        private static string paramString = null;
        /// <summary>
        /// Used here only by httpGetWXFacePay.
        /// </summary>
        private static readonly string textType = "text/xml; charset=utf-8";

        #region Open webApi

        /// <summary>
        /// 调用url
        /// </summary>
        /// <param name="url"></param>
        /// <returns></returns>
        public static string request(string url, string[] param, string[] values, int timeout = 100)
        {
            string retVal = "";//返回值 

            try
            {
                // HttpClient here is the project's own client, built from the URL, with a timeout
                // and a PostingData collection. Its timeout is passed through unchanged.
                HttpClient http = new HttpClient(url);
                http.timeout = timeout;
                // Pairs are added only when both arrays are non-null and the same length.
                // Otherwise the request is sent with no posted data and no error is raised.
                if (param != null && values != null && param.Length == values.Length)
                {
                    for (int i = 0; i < param.Length; i++)
                    {
                        http.PostingData.Add(param[i], values[i]);
                    }
                }
                retVal = http.GetString();
                // An empty or whitespace reply is only logged and is still returned to the caller.
                if (string.IsNullOrWhiteSpace(retVal))
                {
                    Log4NetService.NotesToFile("返回为空! url=" + url);
                }

            }
            catch (System.Net.WebException exp)
            {
                Log4NetService.NotesToFile("http异常 :" + exp.ToString());
                // Network failures are logged and then rethrown, so callers must handle
                // WebException. Any other exception is logged and swallowed, and the method
                // returns "".
                throw exp;
            }
            catch (Exception exp)
            {
                // Reached for non-network failures. retVal still holds "" here, so the caller gets
                // an empty string.
                Log4NetService.NotesToFile("http:" + url + " 异常 :" + exp.ToString());
            }

            return retVal;
        }
        #endregion

        #region http json

        /// <summary>
        /// http json 请求
        /// </summary>
        /// <param name="url"></param>
        /// <param name="body"></param>
        /// <returns></returns>
        public static string postByJson(string url, string body, int timeout = 100)
        {
            string retVal = "";

            try
            {
                HttpClient http = new HttpClient(url);
                http.timeout = timeout;
                // The whole JSON text is posted under the single key "body". The HttpClient class
                // decides how that key goes onto the wire.
                http.PostingData.Add("body", body); // json请求
                retVal = http.GetString();
                if (string.IsNullOrWhiteSpace(retVal))
                {
                    Log4NetService.NotesToFile("返回为空！");
                }
            }
            catch (System.Net.WebException exp)
            {
                Log4NetService.NotesToFile("http异常 :" + exp.ToString());
                // As in request, a WebException is rethrown after logging, while other exceptions
                // fall through and an empty string is returned.
                throw exp;
            }
            catch (Exception exp)
            {
                Log4NetService.NotesToFile("http:" + url + " 异常 :" + exp.ToString());
            }

            return retVal;
        }
        #endregion


        #region HTTPS POST & GET

        /// <summary>
        /// 证书验证的回调方法
        /// </summary>
        private static bool CheckValidationResult(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors errors)
        {
            // Accepts a server certificate only when the SSL layer reported no policy errors.
            // Because it is assigned to ServicePointManager, it checks every HTTPS connection in
            // the process, not just the ones made here.
            return errors == SslPolicyErrors.None;
        }

        /// <summary>
        /// 创建POST方式的HTTPS请求
        /// </summary>
        /// <param name="url"></param>
        /// <param name="parameters"></param>
        /// <param name="charset"></param>
        /// <returns></returns>
        public static HttpWebResponse CreatePostHttpResponse(string url, IDictionary<string, string> parameters, Encoding charset, int timeout)
        {
            // This is a process-wide setting. CreatePostHttpResponseWXFacePay sets it to 200, so
            // whichever method ran last decides the limit.
            ServicePointManager.DefaultConnectionLimit = 512;
            // Clears this thread's previous request before a new one is created.
            webRequest = null;
            // The flag is a shared static field. At 0 the process-wide protocol set is left
            // unchanged. At any value above 0 both branches enable Ssl3, Tls, Tls11 and Tls12.
            if (UseSecurityProtocolFlag > 0)
            {
                if (UseSecurityProtocolFlag == 2)
                {
                    ServicePointManager.SecurityProtocol = SecurityProtocolType.Ssl3 | SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
                }
                else
                {
                    ServicePointManager.SecurityProtocol = SecurityProtocolType.Ssl3 | SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
                }
            }
            // Replaced on every call, so it also overrides any callback that other code in the
            // process has installed.
            ServicePointManager.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback(CheckValidationResult);
            //GC  
            GC.Collect();

            // The request is stored in the thread-static field so the httpPost overloads can abort
            // it after they read the reply.
            webRequest = WebRequest.Create(url) as HttpWebRequest;
            // The timeout is in seconds and HttpWebRequest wants milliseconds. The httpPost
            // default of 30 becomes 30000 ms.
            webRequest.Timeout = timeout * 1000;
            webRequest.KeepAlive = false;
            webRequest.ProtocolVersion = HttpVersion.Version11;
            webRequest.Method = "POST";
            //取消代理设置
            webRequest.Proxy = null;

            // 微信带XML格式
            if (parameters != null && parameters.ContainsKey("content-type"))
            {
                // Only the presence of a "content-type" key switches the body to form encoding.
                // That key is not removed, so it is also written into the body as a form field.
                webRequest.ContentType = "application/x-www-form-urlencoded";
            }
            else
            {
                webRequest.ContentType = "application/json";//webapi接口 post json格式
            }
            webRequest.UserAgent = userAgent;

            // Sends paramString as the Sign header. The httpPost body overload passes "sn sign",
            // for example "A1 xyz" for sn "A1" and sign "xyz". The dictionary overload clears it
            // to "", so no header is sent.
            if (!String.IsNullOrWhiteSpace(paramString))
            {
                //paramString是字符串就添加请求头是支付宝http协议
                webRequest.Headers.Add("Sign", paramString);
            }


            #region 处理Form表单请求

            // With null or empty parameters no request stream is opened, and the POST goes out
            // with no body.
            if (parameters != null && parameters.Count != 0)
            {
                //构造表单字符串
                StringBuilder buffer = new StringBuilder();
                int i = 0;
                foreach (string key in parameters.Keys)
                {
                    // The "body" value is written unencoded, with no separator, so a JSON string
                    // passes through as is. For {"body":"{\"a\":1}"} the payload is exactly
                    // {"a":1}.
                    if (key == "body")//添加请求参数是json格式
                    {
                        buffer.AppendFormat("{0}", parameters[key]);
                    }
                    else
                    {
                        // The counter also counts the "body" key. Other pairs are URL-encoded and
                        // joined with "&" in dictionary order: {"a":"1","b":"x y"} gives
                        // "a=1&b=x+y", and a pair after "body" gives "{...}&a=1".
                        if (i > 0)
                        {
                            buffer.AppendFormat("&{0}={1}", HttpUtility.UrlEncode(key), HttpUtility.UrlEncode(parameters[key]));
                        }
                        else
                        {
                            buffer.AppendFormat("{0}={1}", HttpUtility.UrlEncode(key), HttpUtility.UrlEncode(parameters[key]));
                        }
                    }

                    i++;
                }

                // The caller's encoding turns the text into bytes. Every caller here passes UTF-8.
                byte[] data = charset.GetBytes(buffer.ToString());
                using (Stream stream = webRequest.GetRequestStream())
                {
                    stream.Write(data, 0, data.Length);
                }
            }
            #endregion
            // GetResponse throws WebException for failed connections and non-success statuses.
            // This method catches nothing, so those go to the caller.
            HttpWebResponse rp = webRequest.GetResponse() as HttpWebResponse;
            return rp;
        }

        /// <summary>
        ///  兼容微信小额交易恶心验证方式
        /// </summary>
        /// <param name="url"></param>
        /// <param name="parameters"></param>
        /// <param name="charset"></param>
        /// <param name="ContentType"></param>
        /// <param name="stime"></param>
        /// <param name="nonce_str"></param>
        /// <param name="sign"></param>
        /// <returns></returns>
        public static HttpWebResponse CreatePostHttpResponseWXFacePay(string url, IDictionary<string, string> parameters, Encoding charset, string ContentType, string stime, string nonce_str, string sign)
        {
            // This is process-wide, like the limit of 512 set in CreatePostHttpResponse.
            ServicePointManager.DefaultConnectionLimit = 200;

            // Uses a local request instead of the thread-static webRequest, so this method neither
            // reads nor clears that field.
            HttpWebRequest req = null;//不可以为static

            ServicePointManager.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback(CheckValidationResult);
            GC.Collect();

            req = WebRequest.Create(url) as HttpWebRequest;
            // A fixed 30-second timeout; this variant takes no timeout argument.
            req.Timeout = 30000;
            req.KeepAlive = false;
            req.ProtocolVersion = HttpVersion.Version11;
            req.Method = "POST";
            // If ContentType is null or empty, it falls back to form encoding.
            req.ContentType = string.IsNullOrEmpty(ContentType) ? "application/x-www-form-urlencoded" : ContentType;
            req.UserAgent = userAgent;


            #region 添加Post 参数
            // The signature values go in as Stime, Nonce_str and Sign headers, unchanged,
            // alongside the body.
            req.Headers.Add("Stime", stime);
            req.Headers.Add("Nonce_str", nonce_str);
            req.Headers.Add("Sign", sign);
            #endregion
            if (parameters != null && parameters.Count != 0)
            {
                //构造表单字符串
                StringBuilder buffer = new StringBuilder();
                int i = 0;
                foreach (string key in parameters.Keys)
                {
                    // Builds the body the same way as CreatePostHttpResponse, except that other
                    // keys and values are written without URL encoding. For {"a":"x y"} the body
                    // is "a=x y".
                    if (key == "body")
                    {
                        buffer.AppendFormat("{0}", parameters[key]);
                    }
                    else
                    {
                        if (i > 0)
                        {
                            buffer.AppendFormat("&{0}={1}", key, parameters[key]);
                        }
                        else
                        {
                            buffer.AppendFormat("{0}={1}", key, parameters[key]);
                        }
                    }

                    i++;
                }

                byte[] data = charset.GetBytes(buffer.ToString());
                using (Stream stream = req.GetRequestStream())
                {
                    stream.Write(data, 0, data.Length);
                }
            }
            // Nothing is caught here: a WebException for a failed connection or an error status
            // goes to the caller.
            return req.GetResponse() as HttpWebResponse;
        }
        /// <summary>
        /// 适用于微信扫自己的脸  sign加密
        /// </summary>
        /// <param name="url"></param>
        /// <param name="body"></param>
        /// <param name="ContentType"></param>
        /// <returns></returns>
        public static string httpPostWXFacePay(string url, string body, string ContentType, string stime, string nonce_str, string sign)
        {
            Encoding encoding = Encoding.GetEncoding("utf-8");
            IDictionary<string, string> parameters = new Dictionary<string, string>();
            // The body is wrapped under the "body" key, so the builder writes it out verbatim.
            parameters.Add("body", body);
            // CreatePostHttpResponseWXFacePay does not read paramString; it takes sign directly.
            // The value stays set on this thread until the next httpPost call overwrites it.
            paramString = sign;
            HttpWebResponse rp = CreatePostHttpResponseWXFacePay(url, parameters, encoding, ContentType, stime, nonce_str, sign);

            // Exceptions from the request are not caught and go to the caller.
            if (rp != null)
            {
                string result;
                using (rp)
                {
                    result = new StreamReader(rp.GetResponseStream()).ReadToEnd();
                }
                // Encoding the text to UTF-8 and decoding it again returns the same text the
                // StreamReader read.
                byte[] data = encoding.GetBytes(result);
                rp = null;
                return Encoding.UTF8.GetString(data);
            }
            return "";
        }

        /// <summary>
        /// 适用于微信扫自己的脸  sign验证
        /// </summary>
        /// <param name="url"></param>
        /// <param name="body"></param>
        /// <returns></returns>
        public static string httpGetWXFacePay(string url, string body, string stime, string nonce_str, string sign)
        {
            String strRet = string.Empty;
            try
            {
                // body is appended to the URL unchanged, so it must already carry any "?" and
                // encoded query text.
                url += body;
                HttpWebRequest req = (HttpWebRequest)HttpWebRequest.Create(url);
                req.Method = "GET";
                req.ContentType = "text/xml; charset=utf-8";
                req.UserAgent = textType;

                #region 添加Post 参数
                req.Headers.Add("Stime", stime);
                req.Headers.Add("Nonce_str", nonce_str);
                req.Headers.Add("Sign", sign);
                #endregion

                #region 返回结果
                // A failed request or error status throws here. The catch below only logs the
                // message, so the caller gets an empty string.
                using (Stream stream = req.GetResponse().GetResponseStream())
                {
                    using (StreamReader read = new StreamReader(stream))
                    {
                        strRet = read.ReadToEnd();
                    }
                }
                #endregion
            }
            catch (Exception exp)
            {
                Log4NetService.NotesToFile("http返回错误！ :" + exp.Message);
            }

            return strRet;
        }

        /// <summary>
        /// 创建POST方式的HTTP请求
        /// </summary>
        /// <param name="url"></param>
        /// <param name="body">需要附加在HTTP请求实体体中for HTTP请求主体</param>
        /// <returns></returns>
        public static string httpPost(string url, string body, string sn, string sign, int timeout = 30)
        {
            Encoding encoding = Encoding.GetEncoding("utf-8");
            IDictionary<string, string> parameters = new Dictionary<string, string>();
            parameters.Add("body", body);
            // Sets the Sign header value, sn and sign joined by one space, that
            // CreatePostHttpResponse will send.
            paramString = sn + " " + sign;
            // timeout is in seconds. The default of 30 becomes a 30000 ms request timeout.
            HttpWebResponse rp = CreatePostHttpResponse(url, parameters, encoding, timeout);

            if (rp != null)
            {
                string result;
                using (rp)
                using (Stream stream = rp.GetResponseStream())
                {
                    result = new StreamReader(stream).ReadToEnd();
                }
                // Like the face-pay version, the UTF-8 round trip below gives back the same text
                // that was read.
                byte[] data = encoding.GetBytes(result);
                rp = null;

                // Aborts and clears this thread's request after the reply is read, so that it does
                // not linger or leak into the next call.
                if (webRequest != null)
                {
                    webRequest.Abort();
                    webRequest = null;
                }
                return Encoding.UTF8.GetString(data);
            }
            return "";
        }

        /// <summary>
        /// 创建POST方式的HTTP请求
        /// </summary>
        /// <param name="url">请求的URL</param>
        /// <param name="parameters">随同请求POST的参数名称及参数值字典</param>
        /// <param name="timeout">请求的超时时间</param>
        /// <returns></returns>
        public static string httpPost(string url, IDictionary<string, string> parameters, int timeout = 30)
        {
            Encoding encoding = Encoding.GetEncoding("utf-8");
            // Clearing paramString means CreatePostHttpResponse sends no Sign header, even if an
            // earlier call on this thread set one.
            paramString = "";
            // The parameters go into the form-or-body builder. Without a "content-type" key the
            // request is labeled application/json.
            HttpWebResponse rp = CreatePostHttpResponse(url, parameters, encoding, timeout);
            if (rp != null)
            {
                string result;
                using (rp)
                using (Stream stream = rp.GetResponseStream())
                {
                    result = new StreamReader(stream).ReadToEnd();
                }
                byte[] data = encoding.GetBytes(result);
                rp = null;

                if (webRequest != null)
                {
                    webRequest.Abort();
                    webRequest = null;
                }
                return Encoding.UTF8.GetString(data);
            }
            return "";
        }


        #endregion

        /// <summary>  
        /// 发送Post请求到指定 URL 
        /// </summary>  
        /// <param name="url"></param>  
        /// <param name="data"></param>  
        /// <returns></returns>  
        public static string HttpPostRaw(string url, string data)
        {
            try
            {
                // This method changes no ServicePointManager settings; it uses whatever protocol
                // and certificate callback are already set in the process.
                HttpWebRequest request = (HttpWebRequest)HttpWebRequest.Create(url);
                request.Method = "POST";
                request.ContentType = "application/x-www-form-urlencoded";
                using (Stream stream = request.GetRequestStream())
                {
                    byte[] postData = Encoding.UTF8.GetBytes(data);
                    stream.Write(postData, 0, postData.Length);
                }
                using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                {
                    return new StreamReader(response.GetResponseStream(), Encoding.UTF8).ReadToEnd();
                }
            }
            catch (Exception)
            {
                // Any failure returns the literal text "failed", which a caller cannot tell apart
                // from a server that replies with that exact body.
                return "failed";
            }
        }

        /// <summary>  
        /// 发送Post请求到指定 URL 
        /// </summary>  
        /// <param name="url"></param>  
        /// <param name="data"></param>  
        /// <returns></returns>  
        public static string HanShuoHttpPostRaw(string url, string data)
        {
            try
            {
                // Limits the whole process to TLS 1.2, replacing any wider set that other methods
                // here enabled earlier, until another method changes it.
                System.Net.ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                ServicePointManager.ServerCertificateValidationCallback
= new RemoteCertificateValidationCallback
(CheckValidationResult);

                HttpWebRequest request = (HttpWebRequest)HttpWebRequest.Create(url);
                request.Method = "POST";
                request.ContentType = "application/x-www-form-urlencoded; charset=UTF-8";
                using (Stream stream = request.GetRequestStream())
                {
                    byte[] postData = Encoding.UTF8.GetBytes(data);
                    stream.Write(postData, 0, postData.Length);
                }
                using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                {
                    return new StreamReader(response.GetResponseStream(), Encoding.UTF8).ReadToEnd();
                }
            }
            catch (Exception exp)
            {
                // The error text begins with "failed " and is followed by the exception message;
                // callers must check for that prefix.
                return "failed " + exp.Message;
            }
        }

        /// <summary>  
        /// 发送Post请求到指定 URL 
        /// </summary>  
        /// <param name="Url"></param>  
        /// <param name="postData"></param>  
        /// <returns></returns> 
        public static string GetPage(string Url, string postData)
        {
            // Widens the process-wide protocol set again and installs the certificate callback
            // before connecting.
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Ssl3 | SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
            ServicePointManager.ServerCertificateValidationCallback
= new RemoteCertificateValidationCallback
(CheckValidationResult);

            //设置p12证书路径和密码
            X509Certificate2 cer = new X509Certificate2(Environment.CurrentDirectory + @"\key_merchant\apiclient_cert.p12", "CERT_PASSWORD_PLACEHOLDER", X509KeyStorageFlags.MachineKeySet);
            string usr = DateTime.Now.ToString();
            string url = Url;//设置非常的URL 

            HttpWebResponse httpResponsep = null;//定义httpWebResponse

            HttpWebRequest objHttp = null;// URL;//定义一个Http
            // The client certificate is loaded just before this try, from
            // key_merchant\apiclient_cert.p12 under the working directory. A missing file or a
            // failed load throws to the caller instead of returning "".
            try
            {
                objHttp = WebRequest.Create(url) as HttpWebRequest;
                objHttp.ClientCertificates.Add(cer);//Post提交的参数编码      
                Encoding postencoding = System.Text.Encoding.UTF8;
                byte[] postdatabyte = postencoding.GetBytes(postData);

                //设置上下文的连接凭据 
                var myCokie = new CookieContainer();
                // A new cookie container is made on every call, so cookies are kept across
                // redirects within this request but never between calls.
                objHttp.CookieContainer = myCokie;
                objHttp.AllowAutoRedirect = true;
                objHttp.KeepAlive = false;
                // The timeout is 60 seconds, in milliseconds.
                objHttp.Timeout = 1000 * 60;//定义最大的允许的秒 
                objHttp.Credentials = CredentialCache.DefaultCredentials;

                objHttp.ProtocolVersion = HttpVersion.Version11;
                objHttp.Method = "POST";
                objHttp.ContentType = "application/x-www-form-urlencoded";
                objHttp.ContentLength = postdatabyte.Length;

                //创建Stream对象 
                Stream stream;
                stream = objHttp.GetRequestStream();
                stream.Write(postdatabyte, 0, postdatabyte.Length);
                stream.Close();

                //返回代码 
                httpResponsep = objHttp.GetResponse() as HttpWebResponse;
                // The reply is decoded as UTF-8, the same encoding used for the posted bytes.
                StreamReader streamReader = new StreamReader(httpResponsep.GetResponseStream(), postencoding);
                string responseContent = streamReader.ReadToEnd();
                string cookiestr = string.Empty;

                //关闭资源
                httpResponsep.Close();
                objHttp.Abort();
                return responseContent;
            }
            catch (Exception e)
            {
                string t = DateTime.Now.ToString();
                Log4NetService.NotesToFile("http返回错误！ :" + e.ToString());
                // Failures while connecting or reading are logged in full, and an empty string is
                // returned.
                return string.Empty;
            }
        }

        /// <summary>
        /// 使用证书发送HTTP请求包
        /// </summary>
        /// <param name="url">地址</param>
        /// <param name="method">方法POST/GET</param>
        /// <param name="content">内容，如果是FORM的话请自行编码</param>
        /// <param name="headers">请求头，如果有的话</param>
        /// <param name="certificatePath">证书文件</param>
        /// <param name="certPassword">证书密码</param>
        /// <returns></returns>
        public static string HttpWebRequestWithCertificate(string url, string method, string content, Dictionary<string, string> headers,
                                                           string certificatePath, string certPassword)
        {
            string responseBody = string.Empty;
            try
            {
                // Changes process-wide protocol and certificate settings before loading the client
                // certificate from the path the caller gives.
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Ssl3 | SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
                ServicePointManager.ServerCertificateValidationCallback = CheckValidationResult;

                // The certificate is loaded inside the try, so a wrong path or password is logged
                // and gives an empty result.
                var cert = new X509Certificate2(certificatePath, certPassword, X509KeyStorageFlags.MachineKeySet | X509KeyStorageFlags.Exportable);
                String postString = content;
                byte[] byteData = UTF8Encoding.UTF8.GetBytes(postString);
                var req = (HttpWebRequest)HttpWebRequest.Create(url);
                req.ClientCertificates.Add(cert);
                req.ContentType = "application/json";
                req.Method = method;
                // The method name is compared without regard to case. For GET no ContentLength is
                // set and no request stream is opened.
                bool isGet = string.Equals(method, "GET", StringComparison.OrdinalIgnoreCase);
                if (!isGet)
                {
                    req.ContentLength = byteData.Length;
                }

                //add headers
                if (headers != null && headers.Count > 0)
                {
                    // Headers are added by name. Names that HttpWebRequest reserves, such as
                    // Content-Type, make Headers.Add throw; the catch below turns that into an
                    // empty result.
                    foreach (var head in headers)
                    {
                        req.Headers.Add(head.Key, head.Value);
                    }
                }

                //post
                using (Stream postStream = isGet ? Stream.Null : req.GetRequestStream())
                {
                    // For GET the writes go to Stream.Null and are discarded, so content is never
                    // sent with a GET.
                    postStream.Write(byteData, 0, byteData.Length);
                    postStream.Close();
                }

                //response
                HttpWebResponse response = (HttpWebResponse)req.GetResponse();
                // The body is read only if a stream is returned. If none is returned, the method
                // returns the initial empty string.
                var stream = response.GetResponseStream();
                if (stream != null)
                {
                    StreamReader sr = new StreamReader(stream, System.Text.Encoding.UTF8);
                    // Leading and trailing whitespace is trimmed from the reply.
                    responseBody = sr.ReadToEnd().Trim();
                    sr.Close();
                    stream.Close();
                    req.Abort();
                    response.Close();
                }
            }
            catch (Exception ex)
            {
                // Both the message and the stack trace are logged, and the caller gets an empty
                // string for any failure.
                Log4NetService.NotesToFile("http返回错误！ :" + ex.Message + ex.StackTrace);
                return string.Empty;
            }
            return responseBody;
        }

        /// <summary>
        /// 导入cer根证书 是对所有用户所有程序有效
        /// </summary>
        /// <param name="cerFileName">cer证书文件名</param>
        /// <returns></returns>
        public static bool importCER(string cerFileName)
        {
            try
            {
                X509Certificate2 ce = new X509Certificate2(cerFileName);//证书集合2           
                // The certificate goes into the machine-wide trusted Root store. This needs write
                // access to LocalMachine; without it, Open or Add throws and false is returned.
                X509Store store = new X509Store(StoreName.Root, StoreLocation.LocalMachine);//创建证书存储区 LocalMachine 对所有用户所有程序有效
                store.Open(OpenFlags.ReadWrite);
                store.Add(ce);
                store.Close();
            }
            catch
            {
                // Any exception, including a missing or unreadable file, becomes false, and the
                // cause is not logged.
                return false;
            }
            return true;
        }

        /// <summary>
        /// 导入p12证书 是对所有用户所有程序有效
        /// </summary>
        /// <param name="certPath">p12 证书文件名</param>
        /// <param name="certPass">p12证书文件密码</param>
        /// <returns></returns>
        public static bool importP12(string certPath, string certPass)
        {
            try
            {
                // The private key is stored in the machine key set and persisted, so it survives
                // after this process ends. The store used is TrustedPublisher, not Root.
                X509Certificate2 cert = new X509Certificate2(certPath, certPass, X509KeyStorageFlags.MachineKeySet | X509KeyStorageFlags.PersistKeySet);
                X509Store vStor = new X509Store(StoreName.TrustedPublisher, StoreLocation.LocalMachine);//建证书存储区LocalMachine 对所有用户所有程序有效
                vStor.Open(OpenFlags.ReadWrite);
                vStor.Add(cert);
                vStor.Close();
            }
            catch
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 导入pfx证书 对当前用户当前程序有效
        /// </summary>
        /// <param name="certPath">pfx 证书文件</param>
        /// <param name="certPass">pfx 证书文件</param>
        /// <returns></returns>
        public static bool importPFX(string certPath, string certPass)
        {

            // A PFX may hold more than one certificate; each one is imported and added in the loop
            // below.
            X509Certificate2Collection Certificates = new X509Certificate2Collection();
            try
            {
                Certificates.Import(certPath, certPass, X509KeyStorageFlags.PersistKeySet);
                X509Certificate2Enumerator enmu = Certificates.GetEnumerator();
                while (enmu.MoveNext())
                {
                    X509Certificate2 cert = enmu.Current;
                    // The default X509Store constructor opens the current user's My (Personal)
                    // store.
                    X509Store vStor = new X509Store();
                    vStor.Open(OpenFlags.MaxAllowed);//建证书存储区 对当前用户的当前程序有效
                    vStor.Add(cert);
                    vStor.Close();
                }
            }
            catch (Exception)
            {
                // Any failure returns false. Certificates added before the failure stay in the
                // store.
                return false;
            }
            return true;

        }

        #region http get
        public static string httpGet(string url, IDictionary<string, string> parameters)
        {
            String strRet = string.Empty;
            // A null dictionary is treated as empty, so the URL is requested unchanged.
            parameters = parameters ?? new Dictionary<string, string>();
            {
                try
                {
                    StringBuilder buffer = new StringBuilder();
                    int i = 0;

                    // The query text is built like the POST form bodies: "body" is appended raw,
                    // and other pairs are URL-encoded and joined with "&". No "?" is added, so url
                    // must already end with "?" or "&".
                    foreach (string key in parameters.Keys)
                    {
                        if (key == "body")
                        {
                            buffer.AppendFormat("{0}", parameters[key]);
                        }
                        else
                        {
                            if (i > 0)
                            {
                                buffer.AppendFormat("&{0}={1}", HttpUtility.UrlEncode(key), HttpUtility.UrlEncode(parameters[key]));
                            }
                            else
                            {
                                buffer.AppendFormat("{0}={1}", HttpUtility.UrlEncode(key), HttpUtility.UrlEncode(parameters[key]));
                            }
                        }

                        i++;
                    }
                    url += buffer;

                    // This local name hides the thread-static webRequest field, so httpGet leaves
                    // the POST state untouched.
                    HttpWebRequest webRequest = (HttpWebRequest)HttpWebRequest.Create(url);
                    webRequest.Method = "Get";

                    #region 返回结果
                    using (Stream stream = webRequest.GetResponse().GetResponseStream())
                    {
                        using (StreamReader read = new StreamReader(stream))
                        {
                            strRet = read.ReadToEnd();
                        }
                    }
                    #endregion
                }
                catch (Exception exp)
                {
                    // Only the message is logged, and strRet stays empty, so the caller gets "".
                    Log4NetService.NotesToFile("http返回错误！ :" + exp.Message);
                }
            }
            return strRet;
        }
        #endregion


        /// <summary>
        /// 查询webservice
        /// </summary>
        /// <param name="URL"></param>
        /// <param name="parameters"></param>
        /// <returns></returns>
        public static XmlDocument QueryGetWebService(string URL, IDictionary<string, string> parameters)
        {

            // The query text is appended straight after URL, so URL must end with "?" or "&" when
            // there are parameters.
            string paramStr = getParamsReq(parameters);
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(URL + paramStr);
            request.Method = "GET";
            request.ContentType = "text/xml; charset=utf-8";
            setRequestAttribute(request);

            // Nothing is caught: network errors and XmlException from parsing go to the caller.
            return getRequestReturn(request.GetResponse());
        }

        /// <summary>
        /// 构造请求
        /// </summary>
        /// <param name="parameters"></param>
        /// <returns></returns>
        private static string getParamsReq(IDictionary<string, string> parameters)
        {
            // Null or empty parameters give "", so the URL is used as is.
            if (parameters == null || parameters.Count == 0)
            {
                return "";
            }

            StringBuilder buffer = new StringBuilder();
            int i = 0;
            // Unlike the other builders, this one gives "body" no special treatment. Every key and
            // value is URL-encoded, for example {"id":"7","q":"a b"} gives "id=7&q=a+b".
            foreach (string key in parameters.Keys)
            {
                if (i > 0)
                {
                    buffer.AppendFormat("&{0}={1}", HttpUtility.UrlEncode(key), HttpUtility.UrlEncode(parameters[key]));
                }
                else
                {
                    buffer.AppendFormat("{0}={1}", HttpUtility.UrlEncode(key), HttpUtility.UrlEncode(parameters[key]));
                }

                i++;
            }
            return buffer.ToString();
        }

        /// <summary>
        /// 设置请求参数
        /// </summary>
        /// <param name="request"></param>
        private static void setRequestAttribute(HttpWebRequest request)
        {
            // Sends the current Windows credentials and sets a fixed 10-second timeout.
            request.Credentials = CredentialCache.DefaultCredentials;
            request.Timeout = 10000;
        }

        /// <summary>
        /// 获取请求返回结果
        /// </summary>
        /// <param name="response"></param>
        /// <returns></returns>
        private static XmlDocument getRequestReturn(WebResponse response)
        {
            // The whole reply is read as UTF-8 before parsing.
            StreamReader strReader = new StreamReader(response.GetResponseStream(), System.Text.Encoding.UTF8);
            String strResult = strReader.ReadToEnd();
            strReader.Close();
            //解析XML
            XmlDocument serviceXmlDoc = new XmlDocument();
            // LoadXml throws XmlException when the reply is not well-formed XML, including an
            // empty reply.
            serviceXmlDoc.LoadXml(strResult);
            return serviceXmlDoc;
        }

    }
}
