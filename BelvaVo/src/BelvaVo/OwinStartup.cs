/*
 * Hosts a self-hosted OWIN application that serves Web API with Swagger and a SignalR endpoint.
 * InitOwinHost.InitializeWebApi starts the host by handing Startup to WebApp.Start, which calls
 * Configuration to build the pipeline. The running host is kept in a static field so
 * ShutDownWebApi can dispose it later. Startup errors come back as a failed BusinessResult rather
 * than an exception, and a port that is already bound is reported as the service already running.
 */
using System;
using System.IO;
using System.Linq;
using System.Web.Http;
using Microsoft.Owin;
using Microsoft.Owin.Hosting;
using Owin;
using Swashbuckle.Application;
using Swashbuckle.Swagger;

namespace BelvaVo
{
    /// <summary>
    /// Owin的Startup配置类
    /// </summary>
    public class Startup
    {
        public void Configuration(IAppBuilder appBuilder)
        {
            // OWIN runs middleware in registration order, so ValidationMiddleware sees every
            // request before Web API and SignalR.
            appBuilder.Use(typeof(ValidationMiddleware));
      
            var config = new HttpConfiguration();
            config.EnableSwagger(c =>
                {
                    c.SingleApiVersion("v2", "A title for your API");
                    // 显示相应接方法的注释信息
                    c.IncludeXmlComments(GetXmlDocument());
                    // When two actions share the same route and verb, Swagger uses the first
                    // description instead of failing document generation.
                    c.ResolveConflictingActions(apiDescriptions => apiDescriptions.First());
                    c.IncludeXmlComments(GetPersonalXmlDocument());
                })
                .EnableSwaggerUi();
                // 去除XML返回，并且对json返回的key让其首字母小写，即按照JavaScript命名规范
                config.Formatters.JsonFormatter.SupportedMediaTypes.Add(
                    new System.Net.Http.Headers.MediaTypeHeaderValue("text/html"));
                // JSON property names are serialized in camelCase, so a property named UserName is
                // sent as userName.
                config.Formatters.JsonFormatter.SerializerSettings.ContractResolver = new Newtonsoft.Json.Serialization.CamelCasePropertyNamesContractResolver();
                // Without this, attribute routes such as the api/log prefix would not be
                // registered and those controllers would be unreachable.
                config.MapHttpAttributeRoutes();
                appBuilder.UseWebApi(config);
            // The SignalR path comes from RFIdconfig, and detailed errors, JSONP and generated
            // JavaScript proxies are all turned on.
            appBuilder.MapSignalR(SeviceLayer.RFIdconfig.AppSignalRHost, new Microsoft.AspNet.SignalR.HubConfiguration { EnableDetailedErrors = true, EnableJSONP = true, EnableJavaScriptProxies = true });
        }

        /// <summary>
        /// Both XML documentation files must exist in the application base directory for Swagger to
        /// load their comments.
        /// </summary>
        static string GetXmlDocument()
        {
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "BelvaVo.xml");
        }

        static string GetPersonalXmlDocument()
        {
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Personal.xml");
        }

    }
    public static class InitOwinHost
    {
        /// <summary>
        /// Holds the running host until it is disposed; it stays null if startup failed.
        /// </summary>
        static IDisposable webApp;

        public static Models.DtoModels.BusinessResult InitializeWebApi(string url)
        {
            try
            {
                webApp = WebApp.Start<Startup>(url);
                SeviceLayer.Log4NetService.NotesToFile("WebApp.Start已成功启动");
                return new Models.DtoModels.BusinessResult(true, "");
            }
            catch (Exception ex)
            {
                // The second-level inner exception is checked first, so the message reported is
                // the deepest of at most two nested levels.
                if (ex.InnerException != null && ex.InnerException.InnerException != null)
                {
                    SeviceLayer.Log4NetService.NotesToFile("WebApp.Start启动异常ex.InnerException.InnerException：" + ex.InnerException.InnerException.Message);
                    // A socket error about the address already in use means another instance holds
                    // the port, so it becomes the message meaning the service is already running.
                    if (ex.InnerException.InnerException.Message.Contains("Only one usage of each socket address (protocol/network address/port) is normally permitted"))
                    {
                        return new Models.DtoModels.BusinessResult(false, "服务已经在运行");
                    }
                    else
                    {
                        return new Models.DtoModels.BusinessResult(false, ex.InnerException.InnerException.Message);
                    }
                }
                else if (ex.InnerException != null)
                {
                    SeviceLayer.Log4NetService.NotesToFile("WebApp.Start启动异常ex.InnerException：" + ex.InnerException.Message);
                    if (ex.InnerException.Message.Contains("Only one usage of each socket address (protocol/network address/port) is normally permitted"))
                    {
                        return new Models.DtoModels.BusinessResult(false, "服务已经在运行");
                    }
                    else
                    {
                        return new Models.DtoModels.BusinessResult(false, ex.InnerException.Message);
                    }
                }
                else
                {
                    // With no inner exception, the outer message is returned without being written
                    // to the log.
                    return new Models.DtoModels.BusinessResult(false, ex.Message);
                }
            }


        }

        /// <summary>
        /// Disposing stops the listener; resetting the field to null turns a repeated call into a
        /// no-op.
        /// </summary>
        private static void ShutDownWebApi()
        {
            if (webApp != null)
            {
                webApp.Dispose();
                webApp = null;
            }
        }



    }




}
