/*
 * Builds the Web API pipeline for the OWIN host: a Swagger document and UI, camelCase JSON output,
 * text/plain handled as JSON, attribute routing, and a validation middleware ahead of Web API.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.Http.Formatting;
using System.Net.Http.Headers;
using System.Web;
using System.Web.Http;
using System.Web.Http.Description;
using BelvaVo.Controller;
using Models.CommModels;
using Models.Enums;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;
using Owin;
using Swashbuckle.Application;
using Swashbuckle.Swagger;

namespace BelvaVo
{
    //Owin startup class
    public class Startup
    {
        // Invoked once at startup to configure your application.
        public void Configuration(IAppBuilder appBuilder)
        {


            HttpConfiguration config = new HttpConfiguration();//create the application configuration

            config.EnableSwagger(c =>
            {
                c.SingleApiVersion("v1", "AM Senefitz V 3.0");

                c.IncludeXmlComments(GetXmlCommentsPath());
                // When several actions share a route and HTTP method, Swagger documents only the
                // first instead of failing.
                c.ResolveConflictingActions(apiDescriptions => apiDescriptions.First());
                c.IncludeXmlComments(GetAssemblyXmlCommentsPath());

                // This sets the shared JSON formatter rather than a Swagger option, so API
                // responses use camelCase property names.
                config.Formatters.JsonFormatter.SerializerSettings.ContractResolver = new CamelCasePropertyNamesContractResolver();

            }).EnableSwaggerUi();

            // Bodies labelled text/plain are read and written by the JSON formatter.
            config.Formatters.JsonFormatter.SupportedMediaTypes.Add(new MediaTypeHeaderValue("text/plain"));


            config.MapHttpAttributeRoutes();

            // Registered before UseWebApi, so this middleware sees each request before the Web API
            // pipeline does.
            appBuilder.Use<ValidationMiddleware>();

            appBuilder.UseWebApi(config);
        }

        private static string GetXmlCommentsPath()
        {
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"ComWeb2.0APiHosted.XML");
        }

        private static string GetAssemblyXmlCommentsPath()
        {
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"ComWeb2.0API.XML");
        }


    }
}
