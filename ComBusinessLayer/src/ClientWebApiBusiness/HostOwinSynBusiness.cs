/*
 * How an extension machine talks to the host machine's LAN API (BelvaVo): each call posts its string
 * pairs as a form to a full URL, together with ServerUrl, the host address ("http://ip:port/") that
 * the URL names, which the host's ValidationMiddleware compares with its own. The reply text comes
 * back as it is, also for a refused request (400 with a BusinessResult). Also the local IP address
 * and the Windows firewall check that MainViewModel runs after the host's API has started.
 * Written from its callers.
 */
using ComBusinessLayer.WebApiBusiness;
using NetFwTypeLib;
using SeviceLayer;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace ComBusinessLayer.ClientWebApiBusiness
{
    public static class HostOwinSynBusiness
    {
        /// <summary>
        /// 主机服务验证的键
        /// </summary>
        public const string ServerUrlKey = "ServerUrl";

        /// <summary>
        /// 向主机发送请求
        /// </summary>
        public static string OwinHttpRequest(string url, Dictionary<string, string> dicParam, int timeout = 10)
        {
            Dictionary<string, string> form = new Dictionary<string, string>(dicParam);
            form[ServerUrlKey] = new Uri(url).GetLeftPart(UriPartial.Authority) + "/";
            string body = string.Join("&", form.Select(p => WebUtility.UrlEncode(p.Key) + "=" + WebUtility.UrlEncode(p.Value ?? "")));
            byte[] data = Encoding.UTF8.GetBytes(body);

            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
            request.Method = "POST";
            request.ContentType = "application/x-www-form-urlencoded";
            request.Timeout = timeout * 1000;
            request.Proxy = null;
            request.ContentLength = data.Length;
            using (Stream stream = request.GetRequestStream())
            {
                stream.Write(data, 0, data.Length);
            }
            try
            {
                using (WebResponse response = request.GetResponse())
                {
                    return new StreamReader(response.GetResponseStream(), Encoding.UTF8).ReadToEnd();
                }
            }
            catch (WebException ex) when (ex.Response != null)
            {
                // 主机拒绝的请求（如服务器地址不符）也带回BusinessResult
                using (WebResponse response = ex.Response)
                {
                    return new StreamReader(response.GetResponseStream(), Encoding.UTF8).ReadToEnd();
                }
            }
        }

        /// <summary>
        /// 基于BusLoadingWait的后台请求主机
        /// </summary>
        public static string OwinHttpRequestLoading(string url, Dictionary<string, string> dicParam, string loadingtext = "", int timeout = 10)
        {
            string result = null;
            if (string.IsNullOrWhiteSpace(loadingtext))
            {
                loadingtext = "正在请求，请稍后...";
            }
            Exception exception = null;
            BusLoadingWait wait = new BusLoadingWait(loadingtext);
            wait.BWAsyn.DoWork += delegate (object s, DoWorkEventArgs e)
            {
                try
                {
                    result = OwinHttpRequest(url, dicParam, timeout);
                }
                catch (Exception ex)
                {
                    exception = ex;
                }
            };
            wait.RunBWAsyn();
            TimeOutService service = new TimeOutService(500);
            while (!service.isTimeOutByMilliseconds())
            {
                if (result != null || exception != null)
                {
                    break;
                }
            }
            if (exception != null)
            {
                throw exception;
            }
            if (result == null)
            {
                bool? ss = wait.ShowDialog();
                if (ss == false)
                {
                    return "";
                }
            }
            if (exception != null)
            {
                throw exception;
            }
            return result;
        }

        /// <summary>
        /// 获取本机IP
        /// </summary>
        public static string GetLocalHostIP()
        {
            IPAddress ip = Dns.GetHostEntry(Dns.GetHostName()).AddressList
                .FirstOrDefault(a => a.AddressFamily == AddressFamily.InterNetwork && !IPAddress.IsLoopback(a));
            return ip != null ? ip.ToString() : IPAddress.Loopback.ToString();
        }

        /// <summary>
        /// 检查防火墙：开着的话分机访问不到主机服务，关闭之
        /// </summary>
        public static void CheckFirewall()
        {
            try
            {
                Type type = Type.GetTypeFromProgID("HNetCfg.FwPolicy2");
                if (type == null)
                {
                    return;
                }
                INetFwPolicy2 policy = (INetFwPolicy2)Activator.CreateInstance(type);
                foreach (NET_FW_PROFILE_TYPE2_ profile in new[] { NET_FW_PROFILE_TYPE2_.NET_FW_PROFILE2_DOMAIN, NET_FW_PROFILE_TYPE2_.NET_FW_PROFILE2_PRIVATE, NET_FW_PROFILE_TYPE2_.NET_FW_PROFILE2_PUBLIC })
                {
                    if (policy[profile])
                    {
                        policy[profile] = false;
                        Log4NetService.NotesToFile("关闭防火墙：" + profile);
                    }
                }
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("检查防火墙异常：" + ex.Message);
            }
        }
    }
}
