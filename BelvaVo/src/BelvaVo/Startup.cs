/*
 * Builds the OWIN pipeline around one Web API configuration. Swagger documentation is generated
 * from two XML comment files, JSON uses camelCase property names, attribute routing is enabled and
 * controller discovery is limited to this assembly. Requests pass through ValidationMiddleware
 * before Web API handles them. SignalR hubs are mapped at a path read from configuration, with
 * detailed errors, JSONP and JavaScript proxies enabled.
 */
using Microsoft.Owin;
using Owin;
using System.Web.Http;
using Newtonsoft.Json.Serialization;
using System;
using Swashbuckle.Application;
using System.Linq;
using System.IO;
using BelvaVo;

// 程序集属性指定在应用程序启动时要执行的 OWIN 启动程序类型
[assembly: OwinStartup(typeof(Startup))]

namespace BelvaVo
{
    /// <summary>
    /// 此处注册中间件（文件解析方式，先加载类->构造函数->Configuration函数->要启动的中间件类构造函数）
    /// </summary>
    public class Startup
    {
        public void Configuration(IAppBuilder appBuilder)
        {
            HttpConfiguration config = new HttpConfiguration();
            config
                     .EnableSwagger(c =>
                     {
                         c.SingleApiVersion("v1", "A title for your API");
                         c.IncludeXmlComments(GetXmlCommentsPath());
                         // When two actions share a route and HTTP method, Swagger documents the
                         // first one instead of failing to generate the document.
                         c.ResolveConflictingActions(apiDescriptions => apiDescriptions.First());
                         c.IncludeXmlComments(GetXmlCommentsPath2());
                         config.Formatters.JsonFormatter.SerializerSettings.ContractResolver = new CamelCasePropertyNamesContractResolver();
                     })
                     .EnableSwaggerUi();
            // Browsers usually list text/html in their Accept header, and this lets them receive
            // JSON instead of XML.
            config.Formatters.JsonFormatter.SupportedMediaTypes.Add(new System.Net.Http.Headers.MediaTypeHeaderValue("text/html"));
            // 只在本程序集内查找控制器：其他程序集里引用WPF类型的类在Mono下无法加载
            config.Services.Replace(typeof(System.Web.Http.Dispatcher.IHttpControllerTypeResolver), new System.Web.Http.Dispatcher.DefaultHttpControllerTypeResolver(
                t => t != null && t.Assembly == typeof(Startup).Assembly && t.IsClass && t.IsVisible && !t.IsAbstract && typeof(System.Web.Http.Controllers.IHttpController).IsAssignableFrom(t)));
            // No convention-based route table is added, so actions are reachable only through
            // their Route and RoutePrefix attributes.
            config.MapHttpAttributeRoutes();
            // Registered before UseWebApi, so this middleware sees each request before any
            // controller does.
            appBuilder.Use<ValidationMiddleware>();
            appBuilder.UseWebApi(config);
            appBuilder.MapSignalR(SeviceLayer.RFIdconfig.AppSignalRHost, new Microsoft.AspNet.SignalR.HubConfiguration { EnableDetailedErrors = true, EnableJSONP = true, EnableJavaScriptProxies = true });
        }

        private static string GetXmlCommentsPath()
        {
            // Resolved against the application base directory rather than the current working
            // directory, and likewise for the second file.
            return System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"OwinHost.XML");
        }

        private static string GetXmlCommentsPath2()
        {
            return System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"ComBusinessLayer.XML");
        }
    }
}
