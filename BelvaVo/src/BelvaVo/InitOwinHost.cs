/*
 * Starts a self-hosted OWIN web server at the given URL, using Startup to build the request
 * pipeline, and keeps the returned host handle in a static field so it can be disposed later. A
 * startup failure is never thrown to the caller. Instead the deepest of up to two levels of inner
 * exception is logged, and its message is matched against known texts for port conflicts and URL
 * access denial. Those are turned into friendly messages in a failed BusinessResult, and any other
 * message is passed through unchanged.
 */
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.HostBusiness;
using Microsoft.Owin.Hosting;
using Models.DtoModels;
using Newtonsoft.Json.Linq;
using SeviceLayer;
using System;

namespace BelvaVo
{
    public static class InitOwinHost
    {
        /// <summary>
        /// Host handle returned by WebApp.Start. It stays null until a start succeeds and is set
        /// back to null after disposal.
        /// </summary>
        private static IDisposable _webHost;

        public static BusinessResult InitializeWebApi(string url)
        {
            try
            {
                // If binding the URL throws, the assignment never happens, so the field keeps its
                // previous value.
                _webHost = WebApp.Start<Startup>(url);
                Log4NetService.NotesToFile("服务启动成功！");
                return new BusinessResult(true, "");
            }
            catch (Exception exOut)
            {
                // The second-level inner exception is examined first, so its message wins over the
                // wrapping exception's message whenever it exists.
                if (exOut.InnerException?.InnerException != null)
                {
                    Log4NetService.NotesToFile("初始化web服务出错," + exOut.InnerException.InnerException.Message);
                    if (exOut.InnerException.InnerException.Message.Contains("已被另一进程或线程使用"))//已被另一进程或线程使用
                    {
                        return new BusinessResult(false, "该端口已被占用");
                    }
                    else if (exOut.InnerException.InnerException.Message.Contains("AddressAccessDenied"))
                    {
                        return new BusinessResult(false, "信任站点未配置,请重试");
                    }
                    else if (exOut.InnerException.InnerException.Message.Contains("Only one usage of each socket address (protocol/network address/port) is normally permitted"))
                    {
                        return new BusinessResult(false, "服务已经在运行");
                    }
                    else
                    {
                        return new BusinessResult(false, exOut.InnerException.InnerException.Message);
                    }
                }
                else if (exOut.InnerException != null)
                {
                    // With only one level of nesting, the same kind of matching runs on that
                    // message, but the access-denied case gets a different hint.
                    Log4NetService.NotesToFile("初始化web服务出错," + exOut.InnerException.Message);
                    if (exOut.InnerException.Message.Contains("只允许使用一次指定的端口地址"))//只允许使用一次指定的端口地址
                    {
                        return new BusinessResult(false, "该端口已被占用");
                    }
                    else if (exOut.InnerException.Message.Contains("AddressAccessDenied"))
                    {
                        return new BusinessResult(false, "请重新选择您要启动服务的域名或用管理员启动工具重试.");
                    }
                    else if (exOut.InnerException.Message.Contains("Only one usage of each socket address (protocol/network address/port) is normally permitted"))
                    {
                        return new BusinessResult(false, "服务已经在运行");
                    }
                    else
                    {
                        return new BusinessResult(false, exOut.InnerException.Message);
                    }
                }
                else
                {
                    // Only when there is no inner exception is the outer message returned, and in
                    // this branch nothing is logged.
                    return new BusinessResult(false, exOut.Message);
                }             
            }
         
        }

        private static void CloseOwin()
        {
            if (_webHost != null)
            {
                // Disposing the handle stops the server, and clearing the field makes a repeated
                // call do nothing.
                _webHost.Dispose();
                _webHost = null;
            }
        }
    }
}
