/*
 * Sends HTTP GET and POST requests and returns the response as a string or an XML document, and
 * imports certificates into Windows certificate stores. request and postByJson hand their pairs to
 * an HttpClient helper. The two httpPost overloads build the body through CreatePostHttpResponse,
 * which keeps its request in a thread-static field and reads a thread-static header value that
 * each caller sets just before the call. The face-pay methods send timestamp, nonce and signature
 * headers instead. Many methods overwrite process-wide ServicePointManager settings on each call,
 * so whichever method ran last decides the protocol set, certificate callback and connection limit
 * for every later request.
 */
using ComBusinessLayer.Common;
using SeviceLayer;
using System;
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
    /// Holds only static members. The two [ThreadStatic] fields tie a POST to the thread that
    /// started it, so CreatePostHttpResponse and the httpPost overload that called it must run on
    /// the same thread.
    /// </summary>
    public class HttpUtils
    {
        /// <summary>
        /// Get请求，若接口未返回数据，则返回空串
        /// </summary>
        /// <param name="url"></param>
        /// <param name="param"></param>
        /// <param name="values"></param>
        /// httpHelper.Timeout单位是秒
        /// <returns></returns>
        public static string request(string url, string[] param, string[] values, int timeout = 100)
        {
            // Stays empty when the call fails with anything other than WebException, so callers
            // get "" both for an empty reply and for a logged failure.
            string data = "";
            try
            {
                HttpClient httpHelper = new HttpClient(url);
                httpHelper.timeout = timeout;
                // Pairs are added only when both arrays exist and have the same length. A
                // mismatch, such as two names and one value, sends no parameters at all rather
                // than throwing.
                if (param != null && values != null && param.Length == values.Length)
                {
                    for (int i = 0; i < param.Length; i++)
                    {
                        httpHelper.PostingData.Add(param[i], values[i]);
                    }
                }
                data = httpHelper.GetString();
                if (string.IsNullOrWhiteSpace(data))
                {
                    Log4NetService.NotesToFile("接口未返回结果");
                }
            }
            catch (WebException ex)
            {
                Log4NetService.NotesToFile("HttpUtils.request:" + ex.ToString());
                // WebException is logged and then rethrown, so network and HTTP-status failures
                // reach the caller. Every other exception is logged below and turned into "".
                throw ex;
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("HttpUtils.request:请求接口（" + url + "）出错！错误原因：" + ex.ToString());
            }
            return data;
        }

        /// <summary>
        /// Post请求（返回的数据格式是Json）,若接口未返回数据，则返回空串
        /// </summary>
        /// <param name="url"></param>
        /// <param name="body">body格式必须为Json！</param>
        /// <param name="timeout"></param>
        /// <returns></returns>
        public static string postByJson(string url, string body, int timeout = 100)
        {
            string data = "";
            try
            {
                HttpClient httpHelper = new HttpClient(url);
                httpHelper.timeout = timeout;
                // The JSON text is passed to the helper as a single pair named "body", and no
                // other pairs are added.
                httpHelper.PostingData.Add("body", body);
                data = httpHelper.GetString();
                if (string.IsNullOrWhiteSpace(data))
                {
                    Log4NetService.NotesToFile("接口未返回结果");
                }
            }
            catch (WebException ex)
            {
                Log4NetService.NotesToFile("HttpUtils.postByJson:" + ex.ToString());
                // This follows the same split as request: a WebException escapes to the caller
                // after logging, while other failures are logged and return "".
                throw ex;
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("HttpUtils.postByJson:请求接口（" + url + "）出错，错误原因：" + ex.ToString());
            }
            return data;
        }

        #region HttpPost请求

        //静态Http对象
        [ThreadStatic]
        static HttpWebRequest staticRequest = null;
        //静态状态字符串
        [ThreadStatic]
        static string headerSignature = null;
        /// <summary>
        /// Read by CreatePostHttpResponse. Zero or any negative value leaves
        /// ServicePointManager.SecurityProtocol untouched, 2 enables Ssl3 through Tls12, and any
        /// other positive value, such as 1 or 3, enables only Ssl3 and Tls. Unlike the two fields
        /// above, this is an ordinary static shared by all threads.
        /// </summary>
        public static int UseSecurityProtocolFlag = 0;//指定SecurityProtocol,允许写入辅助文件, 默认不指定

        //ERP接口需要支持软件头信息agent
        private static readonly string UserAgentString = "Microsoft Security Client Certificate Store";
        //刷脸支付接口使用的agent
        private static readonly string FacePayUserAgent = "FacePayClient";
        /// <summary>
        /// Installed as the process-wide ServerCertificateValidationCallback. It returns true only
        /// when the chain and host-name checks raised no SslPolicyErrors, so a self-signed or
        /// mismatched server certificate makes GetRequestStream or GetResponse throw.
        /// </summary>
        private static bool CheckValidationResult(object sender, X509Certificate certificate,
                                                                  X509Chain chain, SslPolicyErrors sslPolicyErrors)
        {
            // 仅接受校验通过的证书
            return sslPolicyErrors == SslPolicyErrors.None;
        }

        /// <summary>
        /// Builds and sends a POST and returns the response unread, so the caller must read and
        /// close it. The request is stored in the thread-static staticRequest so the caller can
        /// Abort it afterwards. The "pc" header comes from the thread-static headerSignature, which
        /// must be set on the same thread first. A non-success status makes GetResponse throw
        /// WebException, which is not caught here.
        /// </summary>
        public static HttpWebResponse CreatePostHttpResponse(string url, IDictionary<string, string> parameters,
                                                                        Encoding charset, int timeout)
        {
            // This is a process-wide setting that affects every later connection in the
            // application, not just this request.
            ServicePointManager.DefaultConnectionLimit = 512;

            //释放静态HttpWebRequest
            staticRequest = null;

            //允许写入辅助文件指定的方式()
            if (UseSecurityProtocolFlag > 0)
            {
                if (UseSecurityProtocolFlag == 2)
                {
                    ServicePointManager.SecurityProtocol = SecurityProtocolType.Ssl3 | SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
                }
                else
                {
                    ServicePointManager.SecurityProtocol = SecurityProtocolType.Ssl3 | SecurityProtocolType.Tls;
                }
            }

            //固定控制方式（如果不指定API接口URL地址，则下面4行代码不需要！）
            ServicePointManager.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback(CheckValidationResult);
            //强制垃圾回收（释放资源）
            GC.Collect();

            //实例化新的HttpWebRequest对象
            staticRequest = WebRequest.Create(url) as HttpWebRequest;
            // The timeout parameter is in seconds and becomes milliseconds here; for example, the
            // default of 30 from httpPost gives 30000 ms. In an unchecked context, a value above
            // 2147483 seconds overflows the int.
            staticRequest.Timeout = timeout * 1000;//（解决HTTP协议最大并发）
            // With KeepAlive off, the connection is closed after this response instead of being
            // returned to the pool for reuse.
            staticRequest.KeepAlive = false;//（解决请求资源的最大并发连接数）
            staticRequest.ProtocolVersion = HttpVersion.Version11;//1.1版本协议HTTP头
            staticRequest.Method = "POST";
            // A null Proxy sends the request straight to the host, bypassing any system or
            // configured proxy.
            staticRequest.Proxy = null;//指定反向代理服务器地址（针对客户端向服务器发送请求）

            //Content-Type标头属性
            if (parameters != null && parameters.ContainsKey("fileBase64"))
            {
                staticRequest.ContentType = "application/json";
            }
            else
            {
                staticRequest.ContentType = "application/x-www-form-urlencoded";
            }

            //User-agent标头属性
            staticRequest.UserAgent = UserAgentString;

            //HTTP签名（注意：ERP人员名称进入，字符编码必须是UTF-8才行，不然中文进入乱码！）
            if (!string.IsNullOrWhiteSpace(headerSignature))
            {
                // The header is added only when headerSignature holds visible text. The dictionary
                // overload of httpPost clears it to "", so no "pc" header is sent, while the
                // string overload sets it to "sn:::sign".
                staticRequest.Headers.Add("pc", headerSignature);
            }

            //POST请求（HTTP正文内容）
            if (parameters != null && parameters.Count != 0)
            {
                //定义字符串构成器
                StringBuilder builder = new StringBuilder();
                //初始化参数下标
                int index = 0;
                //依次替换需要传输的参数
                foreach (string key in parameters.Keys)
                {
                    //第1个参数直接编码
                    if (key == "body")
                    {
                        // A "body" entry is appended raw, with no encoding or separator, wherever
                        // it falls in the enumeration. For example, {"a":"1","body":"{}"} yields
                        // "a=1{}", and any key after it gets a leading "&" because index has
                        // already advanced.
                        builder.AppendFormat("{0}", parameters[key]);
                    }
                    //其它参数通过&符号连接
                    else if (index > 0)
                    {
                        // Other keys and values are URL-encoded, so {"a":"1","b":"x y"} becomes
                        // "a=1&b=x+y".
                        builder.AppendFormat("&{0}={1}", HttpUtility.UrlEncode(key), HttpUtility.UrlEncode(parameters[key]));
                    }
                    //第2个参数需要增加分隔符
                    else
                    {
                        builder.AppendFormat("{0}={1}", HttpUtility.UrlEncode(key), HttpUtility.UrlEncode(parameters[key]));
                    }

                    //参数下标自动增加
                    index++;
                }

                //注意：返回内容的数据格式是byte[]字节流
                byte[] postBytes = charset.GetBytes(builder.ToString());

                //通过循环写入数据流
                using (Stream requestStream = staticRequest.GetRequestStream())
                {
                    //推送返回的byte[]到数据流上
                    requestStream.Write(postBytes, 0, postBytes.Length);
                }
            }

            //返回HttpWebResponse对象
            return staticRequest.GetResponse() as HttpWebResponse;
        }

        /// <summary>
        /// 调用微信刷脸支付专用接口：HTTP协议的POST接口
        /// </summary>
        /// <param name="url">微信刷脸支付专用URL地址</param>
        /// <param name="parameters">字段/内容列表</param>
        /// <param name="charset">编码方式</param>
        /// <param name="ContentType">内容类型（未使用）</param>
        /// <param name="stime">时间戳字符串</param>
        /// <param name="nonce_str">32字节随机字符串</param>
        /// <param name="sign">签名字符串</param>
        /// <returns></returns>
        public static HttpWebResponse CreatePostHttpResponseWXFacePay(string url, IDictionary<string, string> parameters,
                                                                        Encoding charset, string ContentType, string stime, string nonce_str, string sign)
        {
            // This lowers the process-wide limit to 200, which stays in force until
            // CreatePostHttpResponse sets it back to 512.
            ServicePointManager.DefaultConnectionLimit = 200;

            //实例化新的HttpWebRequest对象
            HttpWebRequest request = null;

            //固定控制方式（如果不指定API接口URL地址，则下面4行代码不需要！）
            ServicePointManager.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback(CheckValidationResult);
            //强制垃圾回收（释放资源）
            GC.Collect();

            // Uses a local request rather than staticRequest, so the thread-static state used by
            // the httpPost overloads is left untouched.
            request = WebRequest.Create(url) as HttpWebRequest;
            // The timeout is fixed at 30 seconds; callers cannot change it.
            request.Timeout = 30 * 1000;//（解决HTTP协议最大并发）
            request.KeepAlive = false;//（解决请求资源的最大并发连接数）
            request.ProtocolVersion = HttpVersion.Version11;//1.1版本协议HTTP头
            request.Method = "POST";
            request.ContentType = "application/json";
            request.UserAgent = FacePayUserAgent;//不设置可能会返回 403
            //设置签名信息到HTTP应答中
            request.Headers.Add("Timestamp", stime);
            // The timestamp, nonce and signature are copied into three separate headers unchanged;
            // nothing here checks or derives them.
            request.Headers.Add("Noncestr", nonce_str);
            request.Headers.Add("Authorization", sign);
            // The body rules match CreatePostHttpResponse except that nothing is URL-encoded: keys
            // and values go in as given, so {"a":"x y"} stays "a=x y".
            if (parameters != null && parameters.Count != 0)
            {
                //定义字符串构成器
                StringBuilder builder = new StringBuilder();
                //初始化参数下标
                int index = 0;
                //依次替换需要传输的参数
                foreach (string key in parameters.Keys)
                {
                    //第1个参数直接编码
                    if (key == "body")
                    {
                        // httpPostWXFacePay passes only a "body" entry, so its JSON goes out
                        // verbatim as the whole payload.
                        builder.AppendFormat("{0}", parameters[key]);
                    }
                    //其它参数通过&符号连接
                    else if (index > 0)
                    {
                        builder.AppendFormat("&{0}={1}", key, parameters[key]);
                    }
                    //第2个参数需要增加分隔符
                    else
                    {
                        builder.AppendFormat("{0}={1}", key, parameters[key]);
                    }

                    //参数下标自动增加
                    index++;
                }

                //注意：返回内容的数据格式是byte[]字节流
                byte[] postBytes = charset.GetBytes(builder.ToString());

                //通过循环写入数据流
                using (Stream requestStream = request.GetRequestStream())
                {
                    //推送返回的byte[]到数据流上
                    requestStream.Write(postBytes, 0, postBytes.Length);
                }
            }

            //返回HttpWebResponse对象
            return request.GetResponse() as HttpWebResponse;
        }

        /// <summary>
        /// 调用微信刷脸支付专用接口：HTTP协议POST请求
        /// </summary>
        /// <param name="url">URL地址（可带参数.aspx?）</param>
        /// <param name="body">Post参数体</param>
        /// <param name="ContentType">内容类型（未使用）</param>
        /// <param name="stime">时间戳字符串</param>
        /// <param name="nonce_str">32字节随机字符串</param>
        /// <param name="sign">签名字符串</param>
        public static string httpPostWXFacePay(string url, string body, string ContentType, string stime, string nonce_str, string sign)
        {
            //设置编码方式
            Encoding charset = Encoding.GetEncoding("UTF-8");

            //准备Post参数表
            IDictionary<string, string> parameters = new Dictionary<string, string>();
            // Wrapping the body under the "body" key makes the builder write it raw as the entire
            // JSON payload.
            parameters.Add("body", body);
            headerSignature = sign;

            //返回编码数据流
            HttpWebResponse HttpWebResponse = CreatePostHttpResponseWXFacePay(url, parameters, charset, ContentType, stime, nonce_str, sign);
            // The as-cast gives null only for a non-HTTP response. HTTP error statuses surface as
            // WebException from GetResponse and are not caught here.
            if (HttpWebResponse != null)
            {
                string responseText;
                try
                {
                    // StreamReader decodes as UTF-8 by default, honouring a byte-order mark. The
                    // finally block closes the response even if reading throws.
                    responseText = new StreamReader(HttpWebResponse.GetResponseStream()).ReadToEnd();
                }
                finally
                {
                    HttpWebResponse.Close();
                }

                //注意：默认是UTF-8\Unicode编码
                byte[] responseBytes = charset.GetBytes(responseText);

                //关闭实体
                HttpWebResponse.Close();
                HttpWebResponse = null;

                //将byte[]转换成中文
                return Encoding.UTF8.GetString(responseBytes);
            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// 调用微信刷脸支付专用接口：HTTP协议GET请求
        /// </summary>
        /// <param name="url">URL地址（可带参数.aspx?）</param>
        /// <param name="body">Post参数体</param>
        public static string httpGetWXFacePay(string url, string body, string stime, string nonce_str, string sign)
        {
            // Callers also get this empty string on any failure, because the catch block only logs
            // the message.
            string result = string.Empty;

            try
            {

                url = url + body;

                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
                request.Method = "GET";
                request.ContentType = "application/json";
                request.UserAgent = FacePayUserAgent;//不设置可能会返回 403
                //设置签名信息到HTTP应答中
                request.Headers.Add("Timestamp", stime);
                request.Headers.Add("Noncestr", nonce_str);
                request.Headers.Add("Authorization", sign);
                // Disposing the response stream through these using blocks is what releases the
                // connection here.
                using (Stream responseStream = ((HttpWebResponse)request.GetResponse()).GetResponseStream())
                {
                    using (StreamReader reader = new StreamReader(responseStream))
                    {
                        result = reader.ReadToEnd();
                    }
                }

            }

            catch (Exception ex)
            {
                Log4NetService.NotesToFile("请求程序异常:" + ex.Message);
            }

            return result;
        }

        /// <summary>
        /// HTTP协议的POST请求
        /// </summary>
        /// <param name="url">URL地址（可带参数.aspx?）</param>
        /// <param name="body">Json格式的POST消息体</param>
        /// <param name="sn">siger名称</param>放入http头部信息中，以便服务器统计。
        /// <param name="sign">签名字符串</param>
        public static string httpPost(string url, string body, string sn, string sign, int timeout = 30)
        {
            //设置编码方式
            Encoding charset = Encoding.GetEncoding("UTF-8");

            //准备Post参数表
            IDictionary<string, string> parameters = new Dictionary<string, string>();
            parameters.Add("body", body);
            // The "pc" header becomes sn and sign joined by ":::"; for example, sn "POS01" and
            // sign "abc" give "POS01:::abc". It is set on this thread just before
            // CreatePostHttpResponse reads it.
            headerSignature = sn + ":::" + sign;

            //返回编码数据流
            HttpWebResponse HttpWebResponse = CreatePostHttpResponse(url, parameters, charset, timeout);
            // CreatePostHttpResponse throws on network or HTTP failures, so this branch handles
            // only a successful reply or the rare non-HTTP response.
            if (HttpWebResponse != null)
            {

                System.IO.Stream ReceiveStream = HttpWebResponse.GetResponseStream();
                string responseText;
                try
                {
                    // The finally block closes the stream and the response even when reading
                    // fails.
                    responseText = new StreamReader(ReceiveStream).ReadToEnd();
                }
                finally
                {
                    ReceiveStream.Close();
                    HttpWebResponse.Close();
                }

                //注意：默认是UTF-8\Unicode编码
                byte[] responseBytes = charset.GetBytes(responseText);
                ReceiveStream.Close();
                ReceiveStream.Dispose();

                //关闭实体
                HttpWebResponse.Close();
                HttpWebResponse = null;

                //释放静态HttpWebRequest
                if (staticRequest != null)
                {
                    // Aborting the finished request and clearing the thread-static field drops
                    // this thread's reference. The next CreatePostHttpResponse call on this thread
                    // starts from null either way.
                    staticRequest.Abort();
                    staticRequest = null;
                }
                //将byte[]转换成中文
                return Encoding.UTF8.GetString(responseBytes);
            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// HTTP协议的POST请求
        /// </summary>
        /// <param name="url">URL地址（可带参数.aspx?）</param>
        /// <param name="parameters">字段/内容列表</param>
        /// <param name="timeout">超时时间（秒）</param>
        public static string httpPost(string url, IDictionary<string, string> parameters, int timeout = 30)
        {
            //设置编码方式
            Encoding charset = Encoding.GetEncoding("UTF-8");

            // Clearing the value stops a "pc" header left on this thread by the other httpPost
            // overload from being sent. The body is form-encoded unless parameters holds a
            // "fileBase64" key or a "body" entry, as handled in CreatePostHttpResponse.
            headerSignature = "";

            //返回编码数据流
            HttpWebResponse HttpWebResponse = CreatePostHttpResponse(url, parameters, charset, timeout);
            if (HttpWebResponse != null)
            {

                System.IO.Stream ReceiveStream = HttpWebResponse.GetResponseStream();
                string responseText = new StreamReader(ReceiveStream).ReadToEnd();

                //注意：默认是UTF-8\Unicode编码
                byte[] responseBytes = charset.GetBytes(responseText);
                ReceiveStream.Close();
                ReceiveStream.Dispose();

                //关闭实体
                HttpWebResponse.Close();
                HttpWebResponse = null;

                //释放静态HttpWebRequest
                if (staticRequest != null)
                {
                    staticRequest.Abort();
                    staticRequest = null;
                }
                //将byte[]转换成中文
                return Encoding.UTF8.GetString(responseBytes);
            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// HTTP协议的POST请求
        /// </summary>
        /// <param name="url">URL地址（可带参数.aspx?）</param>
        /// <param name="data">Json格式的POST消息体</param>
        public static string HttpPostRaw(string url, string data)
        {
            // Any failure, from connecting to a non-success status, returns "" with nothing
            // logged, so callers cannot tell an empty reply from an error.
            try
            {
                // No timeout is set, so HttpWebRequest's default of 100 seconds applies.
                var httpWebRequest = (HttpWebRequest)WebRequest.Create(url);
                httpWebRequest.Method = "POST";
                httpWebRequest.ContentType = "application/json";
                using (var stream = httpWebRequest.GetRequestStream())
                {
                    // data is encoded as UTF-8. A null data throws inside the try block and so
                    // also yields "".
                    var bys = Encoding.UTF8.GetBytes(data);
                    stream.Write(bys, 0, bys.Length);
                    stream.Flush();
                    stream.Close();
                }
                using (var res = (HttpWebResponse)httpWebRequest.GetResponse())
                {
                    // The reply is decoded as UTF-8 whatever charset the server declares.
                    var result = new StreamReader(res.GetResponseStream(), Encoding.UTF8).ReadToEnd();
                    res.Close();
                    return result;
                }
            }
            catch (Exception)
            {
                return "";
            }
        }

        /// <summary>
        /// HTTP协议的POST请求 汉朔专用
        /// </summary>
        /// <param name="url">URL地址（可带参数.aspx?）</param>
        /// <param name="data">Json格式的POST消息体</param>
        public static string HanShuoHttpPostRaw(string url, string data)
        {
            // Errors come back as a string that starts with "请求错误：" followed by the exception
            // message, rather than as "", so callers must check that prefix to tell a failure from
            // a reply.
            try
            {
                //设置最高以tsl 1.2进行加密传输
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                // 证书验证
                ServicePointManager.ServerCertificateValidationCallback = (sender, certificate, chain, sslPolicyErrors) => sslPolicyErrors == SslPolicyErrors.None;

                // The two ServicePointManager assignments above are process-wide. After this call,
                // every later request in the process allows only TLS 1.2 until another method
                // resets the protocol.
                var httpWebRequest = (HttpWebRequest)WebRequest.Create(url);
                httpWebRequest.Method = "POST";
                httpWebRequest.ContentType = "application/json";
                var stream = httpWebRequest.GetRequestStream();
                var bys = Encoding.UTF8.GetBytes(data);
                stream.Write(bys, 0, bys.Length);
                stream.Flush();
                stream.Close();
                var res = (HttpWebResponse)httpWebRequest.GetResponse();
                var result = new StreamReader(res.GetResponseStream(), Encoding.UTF8).ReadToEnd();
                res.Close();
                return result;
            }
            catch (Exception ex)
            {
                return "请求错误：" + ex.Message;
            }
        }
        #endregion

        #region http协议数据交互

        /// <summary>
        /// HTTP协议的POST请求（携带客户端证书）
        /// </summary>
        /// <param name="Url">URL地址</param>
        /// <param name="postData">POST消息体</param>
        public static string GetPage(string Url, string postData)
        {
            // This overwrites the process-wide protocol set with Ssl3 through Tls12 on every call.
            ServicePointManager.SecurityProtocol =
                    SecurityProtocolType.Ssl3 | SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
            ServicePointManager.ServerCertificateValidationCallback =
            new RemoteCertificateValidationCallback((sender, certificate, chain, sslPolicyErrors) => { return sslPolicyErrors == SslPolicyErrors.None; });
            // The client certificate is loaded from the ar_test folder under the current directory
            // on every call. This happens outside the try block, so a missing file or a wrong
            // password throws to the caller instead of returning empty. MachineKeySet places the
            // private key in the machine key store rather than the user profile.
            X509Certificate2 cert = new X509Certificate2(Environment.CurrentDirectory + "/ar_test/apiclient_cert.p12", "CERT_PASSWORD", X509KeyStorageFlags.MachineKeySet);
            string url = Url;
            HttpWebResponse winXinResponse = null;
            HttpWebRequest sPrWebRequest = null;
            try
            {
                sPrWebRequest = WebRequest.Create(url) as HttpWebRequest;
                sPrWebRequest.ClientCertificates.Add(cert);
                Encoding encoding = Encoding.UTF8;
                byte[] bytes = encoding.GetBytes(postData);
                // A fresh CookieContainer keeps cookies set across redirects within this one
                // request, but nothing carries over to the next call.
                CookieContainer cookieContainer = new CookieContainer();
                sPrWebRequest.CookieContainer = cookieContainer;
                sPrWebRequest.AllowAutoRedirect = true;
                sPrWebRequest.KeepAlive = false;
                sPrWebRequest.Timeout = 1000 * 60;
                // DefaultCredentials supplies the process identity if the server asks for Windows
                // authentication.
                sPrWebRequest.Credentials = CredentialCache.DefaultCredentials;
                sPrWebRequest.ProtocolVersion = HttpVersion.Version11;
                sPrWebRequest.Method = "POST";
                sPrWebRequest.ContentType = "application/x-www-form-urlencoded";
                // ContentLength is declared before writing, so exactly bytes.Length bytes must be
                // written to the stream.
                sPrWebRequest.ContentLength = bytes.Length;
                using (Stream outstream = sPrWebRequest.GetRequestStream())
                {
                    outstream.Write(bytes, 0, bytes.Length);
                    outstream.Close();
                }
                winXinResponse = sPrWebRequest.GetResponse() as HttpWebResponse;
                StreamReader sr = new StreamReader(winXinResponse.GetResponseStream(), encoding);
                string content1 = sr.ReadToEnd();
                winXinResponse.Close();
                // The finally block below also runs on this path and on failures, so the response
                // is closed even when reading throws.
                sPrWebRequest.Abort();
                return content1;
            }
            catch (Exception ex)
            {
                // The full exception text is logged, and the caller receives an empty string.
                Log4NetService.NotesToFile("HttpUtils.GetPage:" + ex.ToString());
                return string.Empty;
            }
            finally
            {
                if (winXinResponse != null)
                {
                    winXinResponse.Close();
                }
            }
        }

        /// <summary>
        /// 传入参数包括url、传入参数数据、传出参数数据、Post或者Get、soap协议还是http协议传输
        /// </summary>
        /// <param name="url"></param>
        /// <param name="method"></param>
        /// <param name="content"></param>
        /// <param name="headers"></param>
        /// <param name="certificatePath"></param>
        /// <param name="certPassword"></param>
        /// <returns></returns>
        public static string HttpWebRequestWithCertificate(string url, string method, string content, Dictionary<string, string> headers, string certificatePath, string certPassword)
        {
            // The result stays empty when the reply stream is null or after any logged failure.
            string result = string.Empty;
            try
            {
                //验证服务端证书有效性
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Ssl3 | SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;//SecurityProtocolType.Tls1.1不可行
                // This callback is process-wide and rejects any server certificate that raised
                // policy errors.
                ServicePointManager.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback(CheckValidationResult);
                //添加MachineKeySet,保证在DISAPP的Pool 服务账户中可用
                X509Certificate2 cert = new X509Certificate2(certificatePath, certPassword, X509KeyStorageFlags.MachineKeySet | X509KeyStorageFlags.Exportable | X509KeyStorageFlags.PersistKeySet);
                //字符串转字节  
                byte[] bts = Encoding.UTF8.GetBytes(content);

                // The certificate is loaded with PersistKeySet, so its private key stays in the
                // machine key store after the object is released. content is encoded before the
                // request is created, so a null content fails early and is logged.
                HttpWebRequest webRequest = (HttpWebRequest)HttpWebRequest.Create(url);
                webRequest.ClientCertificates.Add(cert);
                webRequest.ContentType = "application/json;charset=utf-8";
                webRequest.Method = method;
                // The comparison ignores case, so "get" and "Get" also count as GET. For a GET,
                // the body is written to Stream.Null below and discarded, so content has no
                // effect.
                bool isGet = string.Equals(method, "GET", StringComparison.OrdinalIgnoreCase);
                if (!isGet)
                {
                    // ContentLength is declared only when a body is actually sent.
                    webRequest.ContentLength = bts.Length;
                }

                //添加自定义http请求头
                if (headers != null && headers.Count > 0)
                {
                    foreach (KeyValuePair<string, string> header in headers)
                    {
                        // Headers.Add rejects restricted headers such as Content-Type or
                        // Content-Length with an ArgumentException. The catch block logs it and
                        // returns an empty result.
                        webRequest.Headers.Add(header.Key, header.Value);
                    }
                }

                //发送求情  
                using (Stream reqstream = isGet ? Stream.Null : webRequest.GetRequestStream())
                {
                    //写入数据  
                    reqstream.Write(bts, 0, bts.Length);
                    reqstream.Close();
                }

                // A non-success status throws WebException here and lands in the catch block, so
                // error bodies from the server are never returned.
                HttpWebResponse webResponse = (HttpWebResponse)webRequest.GetResponse();
                Stream stream = webResponse.GetResponseStream();
                if (stream != null)
                {
                    StreamReader sr = new StreamReader(stream, Encoding.UTF8);
                    // Unlike the other methods in this class, this one trims surrounding
                    // whitespace from the reply.
                    result = sr.ReadToEnd().Trim();

                    sr.Close();
                    stream.Close();

                    //释放
                    webRequest.Abort();
                    webResponse.Close();
                }
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("HttpUtils.HttpWebRequestWithCertificate:" + ex.ToString());
                result = string.Empty;
                return result;
            }
            return result;
        }

        /// <summary>
        /// 导入cer证书
        /// </summary>
        /// <param name="cerFileName"></param>
        /// <returns></returns>
        public static bool importCER(string cerFileName)
        {
            try
            {
                // Loads a certificate file and adds it to the LocalMachine Trusted Publishers
                // store. Opening that store for writing needs administrator rights, and any
                // failure, including a missing file, returns false.
                X509Certificate2 certificate = new X509Certificate2(cerFileName);
                X509Store store = new X509Store(StoreName.TrustedPublisher, StoreLocation.LocalMachine);
                store.Open(OpenFlags.ReadWrite);
                store.Add(certificate);
                store.Close();
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 将p12证书导入到 Local Machine/受信任的发布者/证书 
        /// 是重点是StoreLocation.LocalMachine，需要提升administrators权限
        /// </summary>
        /// <param name="certPath">p12路径</param>
        /// <param name="certPass">p12证书密码</param>
        /// <returns></returns>
        public static bool importP12(string certPath, string certPass)
        {
            try
            {
                // Follows the same path as importCER but reads a password-protected p12 file. A
                // wrong password throws, and the method returns false.
                X509Certificate2 certificate = new X509Certificate2(certPath, certPass);
                X509Store store = new X509Store(StoreName.TrustedPublisher, StoreLocation.LocalMachine);
                store.Open(OpenFlags.ReadWrite);
                store.Add(certificate);
                store.Close();
            }
            catch
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 导入证书
        /// </summary>
        /// <param name="certPath"></param>
        /// <param name="certPass"></param>
        /// <returns></returns>
        public static bool importPFX(string certPath, string certPass)
        {
            X509Certificate2Collection collection = new X509Certificate2Collection();

            try
            {
                // PersistKeySet keeps the imported private keys in their key containers after the
                // collection is released. Every certificate in the file is stored, not just the
                // first.
                collection.Import(certPath, certPass, X509KeyStorageFlags.PersistKeySet);

                X509Certificate2Enumerator enumerator = collection.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    X509Certificate2 certificate = enumerator.Current;
                    // The parameterless X509Store opens the current user's Personal (My) store,
                    // unlike the LocalMachine Trusted Publishers store used by the two methods
                    // above. A new store is opened for each certificate.
                    X509Store store = new X509Store();
                    store.Open(OpenFlags.MaxAllowed);
                    //确定的证书添加到存储,注意当输入的证书以及存在于当前存储区，重新添加的证书会导致该证书无法访问
                    store.Add(certificate);
                    store.Close();
                }
            }
            catch (System.Exception)
            {
                // A failure partway through leaves the certificates already added in the store and
                // still returns false.
                return false;
            }

            return true;
        }
        #endregion

        /// <summary>
        /// HTTP协议的GET请求接口
        /// </summary>
        /// <param name="url">URL地址（可带参数.aspx?）</param>
        /// <param name="parameters">参数表</param>
        public static string httpGet(string url, IDictionary<string, string> parameters)
        {
            // Returned unchanged when parameters is null or empty, because no request is made in
            // that case.
            string result = string.Empty;

            //确定URL地址是否包含参数，不包含则创建
            if (parameters != null && parameters.Count != 0)
            {
                try
                {
                    //创建参数地址
                    StringBuilder index = new StringBuilder();

                    int i = 0;
                    foreach (string key in parameters.Keys)
                    {
                        //URL地址中的参数用?分隔，由'字段=值'机构
                        if (key == "body")
                        {
                            index.AppendFormat("{0}", parameters[key]);
                        }
                        else if (i > 0)
                        {
                            index.AppendFormat("&{0}={1}", key, parameters[key]);
                        }
                        else
                        {
                            index.AppendFormat("{0}={1}", key, parameters[key]);
                        }
                        i++;
                    }

                    //赋值URL地址
                    url = url + index;

                    HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
                    request.Method = "GET";
                    // A non-success status throws WebException, which is logged by message only
                    // and leaves result empty.
                    using (Stream responseStream = ((HttpWebResponse)request.GetResponse()).GetResponseStream())
                    {
                        using (StreamReader reader = new StreamReader(responseStream))
                        {
                            result = reader.ReadToEnd();
                        }
                    }
                }
                catch (Exception ex)
                {
                    Log4NetService.NotesToFile("请求程序异常:" + ex.Message);
                }
            }

            return result;
        }

        #region Web Service请求，用于一站式会员系统

        /// <summary>
        /// Get请求 Web Service 返回Xml文档
        /// </summary>
        /// <returns>The get web service.</returns>
        /// <param name="URL">URL.</param>
        /// <param name="parameters">Parameters.</param>
        public static XmlDocument QueryGetWebService(string URL, IDictionary<string, string> parameters)
        {
            // For null or empty parameters the URL is requested unchanged. Otherwise URL must end
            // in "?" or "&", because no separator is inserted.
            string BodyParam = GetParamString(parameters);

            HttpWebRequest GetReq = (HttpWebRequest)WebRequest.Create(URL + BodyParam);
            GetReq.Method = "GET";
            GetReq.ContentType = "application/x-www-form-urlencoded";
            // PrepareRequestInfo must run before GetResponse, because credentials and timeout only
            // take effect on a request that has not yet been sent.
            PrepareRequestInfo(GetReq);
            // Nothing is caught here: network errors, HTTP error statuses and a body that is not
            // XML all propagate to the caller.
            return WebRequestToXml(GetReq.GetResponse());
        }

        /// <summary>
        /// Gets the param string.返回&字段=值
        /// </summary>
        /// <returns>The param string.</returns>
        /// <param name="dicParam">Dic param.</param>
        private static string GetParamString(IDictionary<string, string> dicParam)
        {
            if (dicParam == null || dicParam.Count == 0)
            {
                return "";
            }
            StringBuilder strBuilder1 = new StringBuilder();
            int i = 0;
            //可以把程序对象理解为Java中的Map，根据键名获得相应的值
            foreach (string key in dicParam.Keys)
            {

                // Unlike the other builders, no key is treated specially, so a "body" key is sent
                // as "body=value". Nothing is URL-encoded; for example, {"a":"1","b":"2"} gives
                // "a=1&b=2".
                if (i > 0)
                {
                    strBuilder1.AppendFormat("&{0}={1}", key, dicParam[key]);
                }
                else
                {
                    strBuilder1.AppendFormat("{0}={1}", key, dicParam[key]);
                }
                i++;
            }
            return strBuilder1.ToString();
        }

        // Prepare Request Information.
        private static void PrepareRequestInfo(HttpWebRequest Request)
        {
            // DefaultCredentials supplies the process identity to a server that requires Windows
            // authentication.
            Request.Credentials = CredentialCache.DefaultCredentials;
            Request.Timeout = 10000; //timeout=10sec
        }

        // Web Request to Xml Document
        private static XmlDocument WebRequestToXml(WebResponse wr)
        {
            // The body is decoded as UTF-8 whatever charset the server declares. Closing the
            // reader also closes the response stream.
            StreamReader sr = new StreamReader(wr.GetResponseStream(), Encoding.UTF8);
            string s = sr.ReadToEnd();
            sr.Close();
            XmlDocument xml = new XmlDocument();
            // LoadXml throws XmlException for empty or non-XML text, and the exception reaches the
            // caller of QueryGetWebService.
            xml.LoadXml(s);
            return xml;
        }


        #endregion
    }
}
