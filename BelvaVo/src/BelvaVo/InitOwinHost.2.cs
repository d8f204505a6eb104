/*
 * Starts the self-hosted OWIN web server configured by Startup at a given URL and reports the
 * outcome as a BusinessResult instead of throwing. The handle it returns is kept in a static
 * field, which DisposeOwinServer disposes and clears so a second call does nothing.
 */
using Microsoft.Owin.Hosting;
using System;
using System.Collections.Concurrent;
using System.Linq;
using Models.DtoModels;
using SeviceLayer;

namespace BelvaVo
{
    public static class InitOwinHost
    {
       
        private static IDisposable _disposable;
        public static BusinessResult InitializeWebApi(string url)
        {
            try
            {
                _disposable = WebApp.Start<Startup>(url);
                
                Log4NetService.NotesToFile($"启动Web服务成功.");
                return new BusinessResult(true, "");
            }
            catch (Exception exception)
            {
                // The innermost available exception message is preferred for both the log and the
                // result, looking at most two levels deep.
                if (exception.InnerException != null && exception.InnerException.InnerException != null)
                {
                    Log4NetService.NotesToFile($"启动Web服务异常==>{exception.InnerException.InnerException.Message}");
                    // Messages containing AddressAccessDenied are replaced with a fixed
                    // user-facing hint, and the two depth branches use different hint texts.
                    if (exception.InnerException.InnerException.Message.Contains("AddressAccessDenied"))
                    {
                        return new BusinessResult(false, "信任站点未配置,请重试");
                    }
                    return new BusinessResult(false, exception.InnerException.InnerException.Message);
                }
                else if (exception.InnerException != null)
                {                
                    Log4NetService.NotesToFile($"启动Web服务异常==>{exception.InnerException.Message}");
                    if (exception.InnerException.Message.Contains("AddressAccessDenied"))
                    {
                        return new BusinessResult(false, "请重新选择您要启动服务的域名或用管理员启动工具重试.");
                    }
                    return new BusinessResult(false, exception.InnerException.Message);
                }
                else
                {
                    // With no inner exception, the outer message is returned without a log entry.
                    return new BusinessResult(false, exception.Message);
                }
            }
        }

        private static void DisposeOwinServer()
        {
            if (_disposable != null)
            {
                _disposable.Dispose();
                _disposable = null;
            }
        }

    }
}
