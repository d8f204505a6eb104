/*
 * Stand-in for Swashbuckle.Core's configuration API (the package is not served): EnableSwagger
 * serves a Swagger 2.0 document of the Web API's actions at swagger/docs/{apiVersion}, and
 * EnableSwaggerUi serves a plain HTML list of those operations at swagger and swagger/ui/index.
 * Only the members that BelvaVo calls.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Http;
using System.Web.Http.Description;
using System.Xml.Linq;
using Newtonsoft.Json.Linq;
using Swashbuckle.Swagger.Annotations;

namespace Swashbuckle.Application
{
    public static class HttpConfigurationExtensions
    {
        public static SwaggerEnabledConfiguration EnableSwagger(this HttpConfiguration httpConfig, Action<SwaggerDocsConfig> configure)
        {
            var docsConfig = new SwaggerDocsConfig();
            configure?.Invoke(docsConfig);
            var docs = new SwaggerDocsHandler(httpConfig, docsConfig);
            httpConfig.Routes.MapHttpRoute("swagger_docs", "swagger/docs/{apiVersion}", null, null, docs);
            return new SwaggerEnabledConfiguration(httpConfig, docs);
        }
    }

    public class SwaggerDocsConfig
    {
        internal string Version = "v1";
        internal string Title = "";
        internal readonly List<string> XmlCommentsPaths = new List<string>();
        internal Func<IEnumerable<ApiDescription>, ApiDescription> ConflictResolver;

        public void SingleApiVersion(string version, string title)
        {
            Version = version;
            Title = title;
        }

        public void IncludeXmlComments(string filePath)
        {
            XmlCommentsPaths.Add(filePath);
        }

        public void ResolveConflictingActions(Func<IEnumerable<ApiDescription>, ApiDescription> conflictingActionsResolver)
        {
            ConflictResolver = conflictingActionsResolver;
        }
    }

    public class SwaggerEnabledConfiguration
    {
        private readonly HttpConfiguration _httpConfig;
        private readonly SwaggerDocsHandler _docs;

        internal SwaggerEnabledConfiguration(HttpConfiguration httpConfig, SwaggerDocsHandler docs)
        {
            _httpConfig = httpConfig;
            _docs = docs;
        }

        public void EnableSwaggerUi()
        {
            var ui = new SwaggerUiHandler(_docs);
            _httpConfig.Routes.MapHttpRoute("swagger_root", "swagger", null, null, ui);
            _httpConfig.Routes.MapHttpRoute("swagger_ui", "swagger/ui/index", null, null, ui);
        }
    }

    internal class SwaggerDocsHandler : HttpMessageHandler
    {
        private readonly HttpConfiguration _httpConfig;
        internal readonly SwaggerDocsConfig Config;

        public SwaggerDocsHandler(HttpConfiguration httpConfig, SwaggerDocsConfig config)
        {
            _httpConfig = httpConfig;
            Config = config;
        }

        protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            var version = request.GetRouteData().Values["apiVersion"]?.ToString();
            if (version != Config.Version)
            {
                return Task.FromResult(request.CreateResponse(HttpStatusCode.NotFound));
            }
            var json = GetSwagger(request.RequestUri.Authority).ToString();
            return Task.FromResult(new HttpResponseMessage(HttpStatusCode.OK)
            {
                Content = new StringContent(json, Encoding.UTF8, "application/json")
            });
        }

        internal JObject GetSwagger(string host)
        {
            var summaries = LoadSummaries();
            var paths = new JObject();
            var groups = _httpConfig.Services.GetApiExplorer().ApiDescriptions
                .GroupBy(d => new { Path = "/" + d.RelativePath.Split('?')[0], Method = d.HttpMethod.Method.ToLowerInvariant() });
            foreach (var group in groups.OrderBy(g => g.Key.Path))
            {
                var api = group.Count() > 1 && Config.ConflictResolver != null ? Config.ConflictResolver(group) : group.First();
                var pathItem = paths[group.Key.Path] as JObject ?? new JObject();
                paths[group.Key.Path] = pathItem;
                pathItem[group.Key.Method] = GetOperation(api, summaries);
            }
            return new JObject
            {
                ["swagger"] = "2.0",
                ["info"] = new JObject { ["version"] = Config.Version, ["title"] = Config.Title },
                ["host"] = host,
                ["schemes"] = new JArray("http"),
                ["paths"] = paths
            };
        }

        private static JObject GetOperation(ApiDescription api, Dictionary<string, string> summaries)
        {
            var action = api.ActionDescriptor;
            var controller = action.ControllerDescriptor;
            var operationAttr = action.GetCustomAttributes<SwaggerOperationAttribute>().FirstOrDefault();
            var operation = new JObject
            {
                ["tags"] = new JArray(operationAttr?.Tags ?? new[] { controller.ControllerName }),
                ["operationId"] = operationAttr?.OperationId ?? controller.ControllerName + "_" + action.ActionName
            };
            var method = (action as System.Web.Http.Controllers.ReflectedHttpActionDescriptor)?.MethodInfo;
            string summary;
            if (method != null && summaries.TryGetValue(method.DeclaringType.FullName + "." + method.Name, out summary))
            {
                operation["summary"] = summary;
            }
            operation["parameters"] = new JArray(api.ParameterDescriptions.Select(p => new JObject
            {
                ["name"] = p.Name,
                ["in"] = p.Source == ApiParameterSource.FromBody ? "body" : "query",
                ["required"] = !p.ParameterDescriptor.IsOptional
            }));
            var responses = new JObject();
            foreach (var attr in action.GetCustomAttributes<SwaggerResponseAttribute>())
            {
                var response = new JObject { ["description"] = attr.Description ?? ((HttpStatusCode)attr.StatusCode).ToString() };
                if (attr.Type != null)
                {
                    response["schema"] = new JObject { ["type"] = "object", ["title"] = attr.Type.Name };
                }
                responses[attr.StatusCode.ToString()] = response;
            }
            if (!responses.HasValues)
            {
                responses["200"] = new JObject { ["description"] = "OK" };
            }
            operation["responses"] = responses;
            return operation;
        }

        // Method summaries from the XML comment files, keyed by "Namespace.Type.Method";
        // a file that is not there adds nothing.
        private Dictionary<string, string> LoadSummaries()
        {
            var summaries = new Dictionary<string, string>();
            foreach (var path in Config.XmlCommentsPaths.Where(File.Exists))
            {
                foreach (var member in XDocument.Load(path).Descendants("member"))
                {
                    var name = (string)member.Attribute("name") ?? "";
                    var summary = member.Element("summary");
                    if (!name.StartsWith("M:") || summary == null) continue;
                    var key = name.Substring(2).Split('(')[0];
                    summaries[key] = summary.Value.Trim();
                }
            }
            return summaries;
        }
    }

    internal class SwaggerUiHandler : HttpMessageHandler
    {
        private readonly SwaggerDocsHandler _docs;

        public SwaggerUiHandler(SwaggerDocsHandler docs)
        {
            _docs = docs;
        }

        protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            var swagger = _docs.GetSwagger(request.RequestUri.Authority);
            var html = new StringBuilder();
            html.Append("<!DOCTYPE html><html><head><meta charset=\"utf-8\"><title>")
                .Append(WebUtility.HtmlEncode(_docs.Config.Title)).Append("</title></head><body><h1>")
                .Append(WebUtility.HtmlEncode(_docs.Config.Title)).Append("</h1><p><a href=\"/swagger/docs/")
                .Append(_docs.Config.Version).Append("\">swagger/docs/").Append(_docs.Config.Version).Append("</a></p><ul>");
            foreach (var path in (JObject)swagger["paths"])
            {
                foreach (var op in (JObject)path.Value)
                {
                    html.Append("<li>").Append(op.Key.ToUpperInvariant()).Append(' ').Append(WebUtility.HtmlEncode(path.Key));
                    if (op.Value["summary"] != null)
                    {
                        html.Append(" - ").Append(WebUtility.HtmlEncode(op.Value["summary"].ToString()));
                    }
                    html.Append("</li>");
                }
            }
            html.Append("</ul></body></html>");
            return Task.FromResult(new HttpResponseMessage(HttpStatusCode.OK)
            {
                Content = new StringContent(html.ToString(), Encoding.UTF8, "text/html")
            });
        }
    }
}
