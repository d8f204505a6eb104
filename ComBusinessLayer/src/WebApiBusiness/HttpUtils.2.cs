/*
 * Sends HTTP GET and POST requests through HttpWebRequest and a separate HttpClient type, returns
 * the response bodies as strings (or as an XmlDocument for one GET path), and imports certificates
 * into Windows stores. The dictionary-based POST builders turn a string dictionary into a request
 * body: a "body" key is written raw as JSON, and the other keys become key=value pairs joined by
 * '&'. Several methods overwrite process-wide ServicePointManager settings (connection limit, TLS
 * protocols, certificate callback), so the most recent call decides them for every later request
 * in the process. CreatePostHttpResponse reads the thread-static Headers and stores its request in
 * the thread-static webRequest. The httpPost overloads therefore set Headers before calling it and
 * abort that request after reading the response.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Web;
using System.Xml;

namespace ComBusinessLayer.WebApiBusiness
{
    /// <summary>
    /// Every member is static. Shared state is the per-thread webRequest and Headers fields, plus
    /// the public UseSecurityProtocolFlag, which applies to all threads.
    /// </summary>
    public class HttpUtils
    {
        /// <summary>
        /// 以UTF8格式对服务器POST请求、并返回结果
        /// </summary>
        /// <param name="url">URL地址</param>
        /// <param name="param">POST参数列表</param>
        /// <param name="values">POST参数值列表</param>
        /// <param name="timeout">连接超时时间，单位：秒</param>
        /// <returns>服务器返回信息</returns>
        public static String request(String url, String[] param, String[] values, int timeout = 100)
        {
            // Stays empty unless GetString completes, so any non-WebException failure returns an
            // empty string to the caller.
            string res = "";
            try
            {
                HttpClient client = new HttpClient(url);
                client.timeout = timeout;

                // Pairs are posted only when both arrays exist and have equal length. A mismatch
                // such as 3 names and 2 values sends the request with no form data rather than
                // failing.
                if (param != null && values != null && param.Length == values.Length)
                {
                    for (int i = 0; i < param.Length; i++)
                    {
                        client.PostingData.Add(param[i], values[i]);
                    }
                }

                res = client.GetString();
                // An empty or whitespace reply is logged but still returned unchanged.
                if (string.IsNullOrWhiteSpace(res))
                {
                    SeviceLayer.Log4NetService.NotesToFile("result is empty.");
                }

            }
            catch (System.Net.WebException ex)
            {
                // Network-level failures are logged and rethrown, so callers see WebException,
                // while every other exception type is swallowed below.
                SeviceLayer.Log4NetService.NotesToFile("请求" + ex.ToString());
                throw ex;
            }
            catch (Exception e)
            {
                // Any other exception is logged with the URL and falls through to return the empty
                // string.
                SeviceLayer.Log4NetService.NotesToFile("请求" + url + "发生异常,值为:" + e.ToString());
            }

            return res;
        }

        /// <summary>
        /// 以UTF8格式对服务器POST请求(一般用于RESTful服务)、并返回结果
        /// </summary>
        /// <param name="url">URL地址</param>
        /// <param name="body">POST的数据体</param>
        /// <param name="timeout">连接超时时间，单位：秒</param>
        /// <returns>服务器返回信息</returns>
        public static String postByJson(String url, String body, int timeout = 100)
        {
            string res = "";
            try
            {
                // The whole text goes into PostingData under the single key "body". Error handling
                // mirrors request and rethrows only WebException.
                res = new HttpClient(url)
                {
                    timeout = timeout,
                    PostingData = { { "body", body } }
                }.GetString();
                if (string.IsNullOrWhiteSpace(res))
                {
                    SeviceLayer.Log4NetService.NotesToFile("result is empty.");
                }

            }
            catch (System.Net.WebException ex)
            {
                SeviceLayer.Log4NetService.NotesToFile("请求" + ex.ToString());
                throw ex;
            }
            catch (Exception e)
            {
                SeviceLayer.Log4NetService.NotesToFile("请求" + url + "发生异常,值为:" + e.ToString());
            }

            return res;
        }

        /// <summary>
        /// Read only by CreatePostHttpResponse. A value of 0 or less leaves
        /// ServicePointManager.SecurityProtocol as it is, 2 enables SSL3 through TLS 1.2, and any
        /// other positive value enables SSL3 and TLS 1.0 only.
        /// </summary>
        public static int UseSecurityProtocolFlag = 0;
        private static readonly String UserAgent = "XF_POS_WINAPP";
        /// <summary>
        /// Per-thread slot for the request CreatePostHttpResponse last created, so the httpPost
        /// overloads can abort it after reading the response without touching requests on other
        /// threads.
        /// </summary>
        [ThreadStatic]
        private static System.Net.HttpWebRequest webRequest = null;
        /// <summary>
        /// Per-thread Authorization header value. CreatePostHttpResponse sends it whenever it is
        /// not null or whitespace, so each caller sets or clears it just before the call to avoid
        /// reusing a value left by an earlier call on the same thread.
        /// </summary>
        [ThreadStatic]
        private static string Headers = null;
        private static readonly String FacePayUserAgent = "XF_POS_WINAPP";

        /// <summary>
        /// Accepts a server certificate only when the platform reported no SSL policy errors, so
        /// the default chain and name checks still decide the outcome.
        /// </summary>
        private static bool checkValidationResult(object sender, X509Certificate certificate, X509Chain chain, System.Net.Security.SslPolicyErrors sslPolicyErrors)
        {
            return sslPolicyErrors == System.Net.Security.SslPolicyErrors.None;
        }

        public static HttpWebResponse CreatePostHttpResponse(string url, IDictionary<string, string> parameters, Encoding charset, int timeout)
        {
            // Process-wide setting. CreatePostHttpResponseWXFacePay writes 200, so the limit is
            // whatever the most recent of these calls wrote.
            System.Net.ServicePointManager.DefaultConnectionLimit = 512;
            // Clears this thread's previous request reference before a new one is built.
            webRequest = null;
            if (UseSecurityProtocolFlag > 0)
            {
                if (UseSecurityProtocolFlag == 2)
                {
                    System.Net.ServicePointManager.SecurityProtocol = SecurityProtocolType.Ssl3 | SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;      //win10
                }
                else
                {
                    System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Ssl3 | System.Net.SecurityProtocolType.Tls;
                }
            }
            //校验服务器端证书
            System.Net.ServicePointManager.ServerCertificateValidationCallback = new System.Net.Security.RemoteCertificateValidationCallback(checkValidationResult);

            System.GC.Collect();
            webRequest = WebRequest.Create(url) as HttpWebRequest;
            // The timeout arrives in seconds and is converted to milliseconds; for example, the
            // httpPost default of 30 becomes 30000.
            webRequest.Timeout = timeout * 1000;
            // Each request uses its own connection, which closes after the response.
            webRequest.KeepAlive = false;
            webRequest.ProtocolVersion = System.Net.HttpVersion.Version11;
            webRequest.Method = "POST";
            // A null proxy sends the request directly, ignoring any system proxy.
            webRequest.Proxy = null;
            // A "body" key marks the payload as JSON. Otherwise, including when parameters is
            // null, the content type is a URL-encoded form.
            if (parameters != null && parameters.ContainsKey("body"))
            {
                webRequest.ContentType = "application/json; charset=utf-8";
            }
            else
            {
                webRequest.ContentType = "application/x-www-form-urlencoded";
            }
            webRequest.UserAgent = UserAgent;
            if (!string.IsNullOrWhiteSpace(Headers))
            {
                webRequest.Headers.Add("Authorization", Headers);
            }
            // With null or empty parameters no request stream is opened, and the POST goes out
            // with no body.
            if (parameters != null && parameters.Count > 0)
            {
                StringBuilder buffer = new StringBuilder();
                // j counts every key visited, including "body", so '&' precedes each non-body pair
                // after the first key. For example, {"a":"x y","b":"1"} becomes "a=x+y&b=1", while
                // "body" followed by "a" gives the JSON text followed by "&a=1".
                int j = 0;
                foreach (string key in parameters.Keys)
                {
                    if (key == "body")
                    {
                        // The body value is written verbatim, without URL encoding.
                        buffer.AppendFormat("{0}", parameters[key]);
                    }
                    else
                    {
                        if (j > 0)
                        {
                            buffer.AppendFormat("&{0}={1}", HttpUtility.UrlEncode(key), HttpUtility.UrlEncode(parameters[key]));
                        }

                        else
                        {
                            buffer.AppendFormat("{0}={1}", HttpUtility.UrlEncode(key), HttpUtility.UrlEncode(parameters[key]));
                        }

                    }
                    j++;
                }
                // The text is encoded with the caller's charset; the httpPost overloads pass UTF-8
                // to match the JSON content type.
                byte[] data = charset.GetBytes(buffer.ToString());
                using (Stream stream = webRequest.GetRequestStream())
                {
                    stream.Write(data, 0, data.Length);
                }
            }

            // HTTP error statuses surface here as WebException, which this method does not catch.
            // The caller must close the returned response.
            return webRequest.GetResponse() as System.Net.HttpWebResponse;
        }
        /// <summary>
        /// 向服务器POST数据 适配微信api ssl问题
        /// </summary>
        /// <param name="url">服务器地址</param>
        /// <param name="parameters">POST数据请求体</param>
        /// <returns>服务器返回的数据</returns>
        public static HttpWebResponse CreatePostHttpResponseWXFacePay(string url, IDictionary<string, string> parameters, Encoding charset, string ContentType, string stime, string nonce_str, string sign)
        {
            // Overwrites the process-wide connection limit that CreatePostHttpResponse sets to
            // 512.
            System.Net.ServicePointManager.DefaultConnectionLimit = 200;
            // This local request shadows the thread-static webRequest, so this path never sets or
            // aborts that field.
            HttpWebRequest webRequest = null;
            //校验服务器端证书
            System.Net.ServicePointManager.ServerCertificateValidationCallback = new System.Net.Security.RemoteCertificateValidationCallback(checkValidationResult);

            System.GC.Collect();
            webRequest = WebRequest.Create(url) as HttpWebRequest;
            // The timeout is fixed at 30 seconds; unlike CreatePostHttpResponse, there is no
            // timeout parameter.
            webRequest.Timeout = 30000; //注意这里是毫秒，30秒
            webRequest.KeepAlive = false;
            webRequest.ProtocolVersion = System.Net.HttpVersion.Version11;
            webRequest.Method = "POST";
            webRequest.ContentType = "application/json; charset=utf-8";
            webRequest.UserAgent = FacePayUserAgent;
            // The timestamp, nonce and signature pass through unchanged as request headers, and no
            // Authorization header is added.
            webRequest.Headers.Add("X-WeChat-Request-Timestamp", stime);
            webRequest.Headers.Add("X-WeChat-Request-Nonce", nonce_str);
            webRequest.Headers.Add("X-WeChat-Request-Signature", sign);

            if (parameters != null && parameters.Count > 0)
            {
                StringBuilder buffer = new StringBuilder();
                int j = 0;
                foreach (string key in parameters.Keys)
                {
                    if (key == "body")
                    {
                        buffer.AppendFormat("{0}", parameters[key]);
                    }
                    else
                    {
                        if (j > 0)
                        {
                            // Unlike CreatePostHttpResponse, non-body keys and values are written
                            // without URL encoding.
                            buffer.AppendFormat("&{0}={1}", key, parameters[key]);
                        }

                        else
                        {
                            buffer.AppendFormat("{0}={1}", key, parameters[key]);
                        }

                    }
                    j++;
                }
                byte[] data = charset.GetBytes(buffer.ToString());
                using (Stream stream = webRequest.GetRequestStream())
                {
                    stream.Write(data, 0, data.Length);
                }
            }
            // A WebException for an error status propagates to the caller.
            return webRequest.GetResponse() as System.Net.HttpWebResponse;
        }
        /// <summary>
        /// 发送请求 适配微信api ssl问题
        /// </summary>
        /// <param name="url">服务器地址</param>
        /// <param name="body">POST数据请求体</param>
        /// <returns>服务器返回的数据</returns>
        public static string httpPostWXFacePay(string url, string body, string ContentType, string stime, string nonce_str, string sign)
        {
            Encoding encoding = Encoding.GetEncoding("utf-8");
            IDictionary<string, string> dicPara = new Dictionary<string, string>();
            dicPara.Add("body", body);

            // Stores sign in this thread's Headers, where it remains until the next httpPost
            // overload on this thread overwrites it.
            Headers = sign;
            HttpWebResponse hwr = CreatePostHttpResponseWXFacePay(url, dicPara, encoding, ContentType, stime, nonce_str, sign);

            if (hwr != null)
            {
                // The reply is read with the reader's default UTF-8 detection; the UTF-8 encode
                // and decode that follow return the same text.
                string responseB = new StreamReader(hwr.GetResponseStream()).ReadToEnd();
                byte[] bytesB = encoding.GetBytes(responseB);
                hwr.Close();
                hwr = null;

                return Encoding.UTF8.GetString(bytesB);
            }
            // Reached only when the response is not an HttpWebResponse; request failures throw
            // instead.
            return "";

        }

        /// <summary>
        /// 发送Get请求 适配微信api ssl问题
        /// </summary>
        /// <param name="url">服务器地址</param>
        /// <param name="body">POST数据请求体</param>
        /// <returns>服务器返回的数据</returns>
        public static string httpGetWXFacePay(string url, string body, string stime, string nonce_str, string sign)
        {
            string result = string.Empty;
            try
            {
                // body is appended directly, so it must already hold any '?' and URL encoding; for
                // example, a url ending in '?' plus a body of "id=1".
                url = url + body;
                HttpWebRequest request = (HttpWebRequest)HttpWebRequest.Create(url);
                request.Method = "GET";
                request.ContentType = "application/json; charset=utf-8";
                request.UserAgent = FacePayUserAgent;
                request.Headers.Add("X-WeChat-Request-Timestamp", stime);
                request.Headers.Add("X-WeChat-Request-Nonce", nonce_str);
                request.Headers.Add("X-WeChat-Request-Signature", sign);

                // A non-success status throws WebException here, which the catch below handles.
                using (Stream stream = ((HttpWebResponse)request.GetResponse()).GetResponseStream())
                {
                    using (StreamReader reader = new StreamReader(stream))
                    {
                        result = reader.ReadToEnd();
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures are logged by message only, and the method returns an empty string, the
                // same value an empty reply gives.
                SeviceLayer.Log4NetService.NotesToFile("执行Get方式异常:" + ex.Message);
            }

            return result;
        }

        /// <summary>
        /// 发送请求
        /// </summary>
        /// <param name="url">服务器地址</param>
        /// <param name="body">POST数据请求体</param>
        /// <returns>服务器返回的数据</returns>
        public static string httpPost(string url, string body, string sn, string sign, int timeout = 30)
        {
            Encoding encoding = Encoding.GetEncoding("utf-8");
            IDictionary<string, string> dicPara = new Dictionary<string, string>();
            dicPara.Add("body", body);

            // The Authorization value is sn and sign joined by a colon; for example, "A1" and
            // "xyz" give "A1:xyz".
            Headers = sn + ":" + sign;
            // Exceptions from building or sending the request are not caught here and reach the
            // caller.
            HttpWebResponse hwr = CreatePostHttpResponse(url, dicPara, encoding, timeout);

            if (hwr != null)
            {
                Stream stream = null;
                string responseB;
                // The finally block closes the stream and response even when reading throws; the
                // exception then propagates.
                try
                {
                    stream = hwr.GetResponseStream();
                    responseB = new StreamReader(stream).ReadToEnd();
                }
                finally
                {
                    if (stream != null) stream.Close();
                    hwr.Close();
                }
                byte[] bytesB = encoding.GetBytes(responseB);
                stream.Close();
                stream.Dispose();
                hwr.Close();
                hwr = null;
                // Aborts this thread's request stored by CreatePostHttpResponse and clears the
                // slot for the next call.
                if (webRequest != null)
                {
                    webRequest.Abort();
                    webRequest = null;
                }

                return Encoding.UTF8.GetString(bytesB);
            }
            return "";

        }


        /// <summary>
        /// 向服务器POST数据
        /// </summary>
        /// <param name="url">服务器地址</param>
        /// <param name="parameters">POST数据请求体</param>
        /// <returns>服务器返回的数据</returns>
        public static string httpPost(string url, IDictionary<string, string> parameters, int timeout = 30)
        {
            Encoding encoding = Encoding.GetEncoding("utf-8");

            // Clearing Headers keeps a value left by an earlier httpPost or httpPostWXFacePay call
            // on this thread from being sent as Authorization.
            Headers = "";
            // Null parameters produce a form POST with no body; a "body" key switches it to JSON.
            HttpWebResponse hwr = CreatePostHttpResponse(url, parameters, encoding, timeout);
            if (hwr != null)
            {
                Stream stream = hwr.GetResponseStream();
                string responseB = new StreamReader(stream).ReadToEnd();
                byte[] bytesB = encoding.GetBytes(responseB);
                stream.Close();
                stream.Dispose();
                hwr.Close();
                hwr = null;
                if (webRequest != null)
                {
                    webRequest.Abort();
                    webRequest = null;
                }

                return Encoding.UTF8.GetString(bytesB);
            }
            return "";
        }

        /// <summary>
        /// 创建POST方式的HTTP请求
        /// </summary>
        /// <param name="url">请求的URL</param>
        /// <param name="data">数据</param>
        /// <returns></returns>
        public static string HttpPostRaw(string url, string data)
        {
            // No timeout, protocol or certificate callback is set here, so the request uses the
            // HttpWebRequest default timeout of 100 seconds and whatever ServicePointManager
            // settings earlier calls left.
            try
            {
                //设置HttpWebRequest基本信息
                HttpWebRequest client = (HttpWebRequest)WebRequest.Create(url);
                //设置请求方式：get、post
                client.Method = "POST";
                client.ContentType = "application/json; charset=utf-8";

                //做数据提交
                using (System.IO.Stream stream = client.GetRequestStream())
                {
                    // A null data makes GetBytes throw, which ends in the error return below.
                    byte[] bs = System.Text.UTF8Encoding.UTF8.GetBytes(data);
                    stream.Write(bs, 0, bs.Length);
                    stream.Flush();
                    stream.Close();
                }

                //获取请求响应
                using (HttpWebResponse response = (HttpWebResponse)client.GetResponse())
                {
                    //StreamReader读取响应内容
                    string text = new StreamReader(response.GetResponseStream(), Encoding.UTF8).ReadToEnd();
                    //关闭响应
                    response.Close();

                    return text;
                }
            }
            catch (Exception)
            {
                // Every failure, including HTTP error statuses, returns the bare prefix "错误:" with
                // no detail, so callers detect errors by that prefix.
                return "错误:";
            }
        }
        /// <summary>
        /// 删币公钥 支持SSL
        /// </summary>
        /// <param name="url"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        public static string DorvoDorHttpPostRaw(string url, string data)
        {
            try
            {
                // Process-wide: every later request in the process is limited to TLS 1.2 until
                // another method changes the setting.
                System.Net.ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;   //指定TLS协商的地方 及版本

                // Replaces the global callback with an equivalent check that passes only when
                // there are no SSL policy errors.
                System.Net.ServicePointManager.ServerCertificateValidationCallback
                = delegate (Object sender1, X509Certificate certificate, X509Chain chain,
                SslPolicyErrors sslPolicyErrors)
                { return sslPolicyErrors == SslPolicyErrors.None; };   //校验服务器端证书        

                //设置HttpWebRequest基本信息
                HttpWebRequest client = (HttpWebRequest)WebRequest.Create(url);
                //设置请求方式：get、post
                client.Method = "POST";
                client.ContentType = "application/json; charset=utf-8";

                //做数据提交
                System.IO.Stream stream = client.GetRequestStream();
                byte[] bs = System.Text.UTF8Encoding.UTF8.GetBytes(data);
                stream.Write(bs, 0, bs.Length);
                stream.Flush();
                stream.Close();

                //获取请求响应
                HttpWebResponse response = (HttpWebResponse)client.GetResponse();
                //StreamReader读取响应内容
                string text = new StreamReader(response.GetResponseStream(), Encoding.UTF8).ReadToEnd();
                //关闭响应
                response.Close();

                return text;
            }
            catch (Exception ex)
            {
                // Unlike HttpPostRaw, the error text carries the exception message after the same
                // prefix.
                return "错误:" + ex.Message;
            }
        }


        /// <summary>
        /// 带客户端证书的POST方式的HTTP请求
        /// </summary>
        /// <param name="Url">请求的URL</param>
        /// <param name="postData">数据</param>
        /// <returns></returns>
        public static string GetPage(string Url, string postData)
        {
            // Overwrites the process-wide protocol set and certificate callback before loading the
            // client certificate.
            System.Net.ServicePointManager.SecurityProtocol = SecurityProtocolType.Ssl3 | SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;      //win10
            System.Net.ServicePointManager.ServerCertificateValidationCallback
           = delegate (Object sender1, X509Certificate certificate, X509Chain chain,
           SslPolicyErrors sslPolicyErrors)
           { return sslPolicyErrors == SslPolicyErrors.None; };   //校验服务器端证书

            // The certificate is loaded from the current working directory before the try block,
            // so a missing or unreadable file throws to the caller instead of returning an error
            // string. MachineKeySet places any private key in the machine key store.
            X509Certificate2 cert = new X509Certificate2(Environment.CurrentDirectory + "//CFCABUYBFbak.cer", "CERT_PASSWORD", X509KeyStorageFlags.MachineKeySet);
            
            //日期
            string now = DateTime.Now.ToString();

            string url = Url;
            HttpWebResponse response = null;
            //构造HttpWebRequest
            HttpWebRequest requestHWR = null;
            try
            {
                requestHWR = WebRequest.Create(url) as HttpWebRequest;
                requestHWR.ClientCertificates.Add(cert);
                //编码UTF8
                Encoding encoding = Encoding.UTF8;

                //将Post请求数据格式化并编码
                byte[] bs = encoding.GetBytes(postData);
                //生成Cookies
                CookieContainer myCookieContainer = new CookieContainer();
                // A new cookie container per call keeps cookies across redirects within this
                // request, but nothing carries over between calls.
                requestHWR.CookieContainer = myCookieContainer;
                requestHWR.AllowAutoRedirect = true;//重定向

                //准备HttpWebRequest

                requestHWR.KeepAlive = false;
                // 60000 milliseconds, i.e. 60 seconds.
                requestHWR.Timeout = 60000;
                requestHWR.Credentials = CredentialCache.DefaultCredentials;
                requestHWR.ProtocolVersion = System.Net.HttpVersion.Version11;
                requestHWR.Method = "POST";
                requestHWR.ContentType = "application/x-www-form-urlencoded";
                // Content-Length is set before the stream opens, so the exact byte count of
                // postData is declared.
                requestHWR.ContentLength = bs.Length;

                //发送数据流
                using (Stream reqStream = requestHWR.GetRequestStream())
                {
                    reqStream.Write(bs, 0, bs.Length);
                    reqStream.Close();
                }
                //接受HttpWebResponse响应        
                response = requestHWR.GetResponse() as HttpWebResponse;
                //获取内容
                string content = (new StreamReader(response.GetResponseStream(), encoding)).ReadToEnd();
                string originalHeaders = string.Empty;

                response.Close();
                requestHWR.Abort();

                return content;
            }
            catch (Exception ex)
            {
                DateTime.Now.ToString();
                // Failures are logged with the URL and full exception, then returned as "错误:" plus
                // the message.
                SeviceLayer.Log4NetService.NotesToFile("请求" + url + "发生异常,值为:" + ex.ToString());
                return "错误:" + ex.Message;
            }
        }


        /// <summary>
        /// 带有微信证书公钥和密钥、指定请求头的Http请求 中信使用
        /// </summary>
        /// <param name="url">URL</param>
        /// <param name="method">GET、POST</param>
        /// <param name="content">请求内容</param>
        /// <param name="headers">指定Http请求头，key(键)-value(值)方式</param>
        /// <param name="certificatePath">证书路径</param>
        /// <param name="certPassword">证书密码</param>
        /// <returns>HTTP响应内容</returns>
        public static string HttpWebRequestWithCertificate(string url, string method, string content, Dictionary<string, string> headers, string certificatePath, string certPassword)
        {
            string result = string.Empty;

            try
            {
                // Process-wide protocol and callback settings, as in GetPage.
                System.Net.ServicePointManager.SecurityProtocol = SecurityProtocolType.Ssl3 | SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;      //win10
                System.Net.ServicePointManager.ServerCertificateValidationCallback = new System.Net.Security.RemoteCertificateValidationCallback(checkValidationResult);
                // The certificate file and password come from the caller. Exportable and
                // PersistKeySet keep the private key usable and stored after loading.
                X509Certificate2 cert = new X509Certificate2(certificatePath, certPassword
                    , X509KeyStorageFlags.MachineKeySet | X509KeyStorageFlags.Exportable | X509KeyStorageFlags.PersistKeySet);

                byte[] bs = Encoding.UTF8.GetBytes(content);

                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
                request.ClientCertificates.Add(cert); //新增证书
                request.ContentType = "application/x-www-form-urlencoded";
                request.Method = method;
                // GET requests skip Content-Length and the request stream, since HttpWebRequest
                // rejects a body on GET.
                if (!string.Equals(method, "GET", StringComparison.OrdinalIgnoreCase))
                {
                    request.ContentLength = bs.Length;
                }

                if (headers != null && headers.Count > 0)
                {
                    foreach (var header in headers)
                    {
                        // Headers are added as given. A restricted header such as Content-Type
                        // added this way makes HttpWebRequest throw, which lands in the catch
                        // below.
                        request.Headers.Add(header.Key, header.Value);
                    }
                }

                if (!string.Equals(method, "GET", StringComparison.OrdinalIgnoreCase))
                {
                    using (Stream requestStream = request.GetRequestStream())
                    {
                        requestStream.Write(bs, 0, bs.Length);
                        requestStream.Close();
                    }
                }

                HttpWebResponse httpWebResponse = (HttpWebResponse)request.GetResponse();

                Stream stream = httpWebResponse.GetResponseStream();
                // The body is trimmed of surrounding whitespace; if no stream comes back, the
                // result stays empty.
                if (stream != null)
                {
                    StreamReader streamReader = new StreamReader(stream, Encoding.UTF8);
                    result = streamReader.ReadToEnd().Trim();
                    streamReader.Close();
                    stream.Close();
                    request.Abort();
                    httpWebResponse.Close();
                }
            }
            catch (Exception ex)
            {
                // Errors are logged with the URL and full exception, then returned as "错误:" plus
                // the message.
                SeviceLayer.Log4NetService.NotesToFile("请求" + url + "发生异常,值为:" + ex.ToString());
                return "错误:" + ex.Message;
            }

            return result;
        }

        //导入证书
        public static bool importCER(string cerFileName)
        {

            try
            {
                // Loads a certificate file without a password and adds it to the local machine's
                // TrustedPublisher store. Opening that store for writing needs machine-level
                // rights, and any failure yields false.
                X509Certificate2 cert = new X509Certificate2(cerFileName);
                X509Store store = new X509Store(StoreName.TrustedPublisher, StoreLocation.LocalMachine);
                store.Open(OpenFlags.ReadWrite);
                store.Add(cert);
                store.Close();
                return true;
            }
            catch
            {
                return false;
            }

        }
        //P12 特定格式证书
        public static bool importP12(string certPath, string certPass)
        {

            try
            {
                // Same as importCER, but with a password for the P12 file; the certificate goes
                // into the same TrustedPublisher machine store.
                X509Certificate2 cert = new X509Certificate2(certPath, certPass);
                X509Store store = new X509Store(StoreName.TrustedPublisher, StoreLocation.LocalMachine);
                store.Open(OpenFlags.ReadWrite);
                store.Add(cert);
                store.Close();
                return true;
            }
            catch
            {
                return false;
            }



        }
        //.pfx
        public static bool importPFX(string certPath, string certPass)
        {
            // A PFX can hold several certificates, so the whole collection is imported and each
            // one added.
            X509Certificate2Collection xcc = new X509Certificate2Collection();
            ;
            try
            {
                // PersistKeySet keeps imported private keys after the objects are released.
                xcc.Import(certPath, certPass, X509KeyStorageFlags.PersistKeySet);
                foreach (X509Certificate2 x in xcc)
                {
                    // The parameterless X509Store opens the current user's My (Personal) store,
                    // not the machine store used by importCER and importP12.
                    X509Store xs = new X509Store();
                    xs.Open(OpenFlags.MaxAllowed);
                    xs.Add(x);
                    xs.Close();
                }


            }
            catch (Exception)
            {
                // Any failure returns false, but certificates already added earlier in the loop
                // stay in the store.
                return false;

            }
            return true;

        }







        /// <summary>
        /// Same check as checkValidationResult: passes only when there are no SSL policy errors.
        /// </summary>
        private static bool ValidateServerCertificate(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors)
        {
            return sslPolicyErrors == SslPolicyErrors.None;
        }

        /// <summary>
        /// GET方式的HTTP请求
        /// </summary>
        /// <param name="url">请求的URL</param>
        /// <param name="parameters">数据</param>
        /// <returns></returns>
        public static string httpGet(string url, IDictionary<string, string> parameters)
        {
            string result = string.Empty;

            // With null or empty parameters, no request is sent and the empty string is returned.
            if (parameters != null && parameters.Count > 0)
            {
                try
                {
                    // The query is built like CreatePostHttpResponse's form body: a "body" value
                    // is written raw and other pairs are URL-encoded.
                    StringBuilder buffer = new StringBuilder();
                    int j = 0;
                    foreach (string key in parameters.Keys)
                    {
                        if (key == "body")
                        {
                            buffer.AppendFormat("{0}", parameters[key]);
                        }
                        else
                        {
                            if (j > 0)
                            {
                                buffer.AppendFormat("&{0}={1}", HttpUtility.UrlEncode(key), HttpUtility.UrlEncode(parameters[key]));
                            }
                            else
                            {
                                buffer.AppendFormat("{0}={1}", HttpUtility.UrlEncode(key), HttpUtility.UrlEncode(parameters[key]));
                            }
                        }
                        j++;
                    }

                    // The query is appended as is, so url must already end with '?' or '&'. For
                    // example, a url ending in '?' with {"id":"1","n":"a b"} gets "id=1&n=a+b"
                    // appended.
                    url = url + buffer;

                    HttpWebRequest request = (HttpWebRequest)HttpWebRequest.Create(url);
                    request.Method = "GET";
                    using (Stream stream = ((HttpWebResponse)request.GetResponse()).GetResponseStream())
                    {
                        using (StreamReader reader = new StreamReader(stream))
                        {
                            result = reader.ReadToEnd();
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Errors are logged by message and leave result empty.
                    SeviceLayer.Log4NetService.NotesToFile("执行Get方式异常:" + ex.Message);
                }
            }

            return result;
        }

        /// <summary>
        /// 通用WebService调用（Get形式的调用）
        /// </summary>
        /// <param name="URL">Web服务的URL</param>
        /// <param name="parameters">Web服务的参数</param>
        /// <returns>Web服务方法返回值</returns>
        public static XmlDocument QueryGetWebService(string URL, IDictionary<string, string> parameters)
        {
            // No exception handling here: network failures and malformed XML both propagate to the
            // caller.
            string query = HttpParamsToString(parameters);

            // The query is appended directly to URL, which must carry its own '?'.
            HttpWebRequest Http = (HttpWebRequest)WebRequest.Create(URL + query);
            Http.Method = "GET";
            Http.ContentType = "application/x-www-form-urlencoded";

            // Applies default credentials and a 10-second timeout before the request is sent.
            SetHttp(Http);

            WebResponse myResponse = Http.GetResponse();
            return GetXmlFromReponse(myResponse);
        }

        /// <summary>
        ///将参数 Dictionary<object, object>{(key,value),(key,value),(key,value)...} key=value&key=value
        /// </summary>
        /// <param name="parameters"></param>
        /// <returns></returns>
        private static string HttpParamsToString(IDictionary<string, string> parameters)
        {
            // Null or empty input gives an empty string, so the URL is used unchanged.
            if (parameters == null || parameters.Count == 0)
            {
                return "";
            }

            StringBuilder buffer = new StringBuilder();
            int j = 0;
            // Unlike the other builders, a "body" key gets no special handling here and is encoded
            // like any other pair.
            foreach (string key in parameters.Keys)
            {
                if (j > 0)
                {
                    buffer.AppendFormat("&{0}={1}", HttpUtility.UrlEncode(key), HttpUtility.UrlEncode(parameters[key]));
                }
                else
                {
                    buffer.AppendFormat("{0}={1}", HttpUtility.UrlEncode(key), HttpUtility.UrlEncode(parameters[key]));
                }

                j++;
            }

            return buffer.ToString();
        }

        /// <summary>
        /// 设置协议
        /// </summary>
        /// <param name="Http">HttpWebRequest对象</param>
        private static void SetHttp(HttpWebRequest Http)
        {
            // Sends the process's default Windows credentials and allows 10000 milliseconds for
            // the reply.
            Http.Credentials = CredentialCache.DefaultCredentials;
            Http.Timeout = 10000;
        }

        /// <summary>
        /// 转换Response结果为XmlDocument
        /// </summary>
        /// <param name="myResponse">WebResponse参数</param>
        /// <returns>XmlDocument类型的结果</returns>
        private static XmlDocument GetXmlFromReponse(WebResponse myResponse)
        {
            //读取Response          
            StreamReader sr = new StreamReader(myResponse.GetResponseStream(), Encoding.UTF8);
            string result = sr.ReadToEnd();
            // Closing the reader also closes the response stream.
            sr.Close();

            XmlDocument xml = new XmlDocument();
            // LoadXml throws XmlException when the reply is not well-formed XML.
            xml.LoadXml(result);
            return xml;
        }

    }
}
