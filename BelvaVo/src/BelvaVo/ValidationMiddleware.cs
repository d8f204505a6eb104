/*
 * Guards GET requests: the body is read and searched for serverUrl, first as form pairs and
 * otherwise as JSON. A value unequal to HostCommBusiness.LocalHostServerURL ends the request with
 * 400 and a serialized BusinessResult; otherwise a rewound copy replaces the consumed body before
 * Next runs. Other methods pass straight through.
 */
using ComBusinessLayer.HostBusiness;
using Models.DtoModels;
using Microsoft.Owin;
using System;
using System.IO;
using System.Net.Http;
using System.Security.Claims;
using System.Threading.Tasks;
using System.Web;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Converters;


namespace BelvaVo
{
    /// <summary>
    /// Owin验证中间件
    /// </summary>
    public class ValidationMiddleware : OwinMiddleware
    {
        public ValidationMiddleware(OwinMiddleware next) : base(next)
        {
        }

        public override async Task Invoke(IOwinContext context)
        {
            //我的目的是为了把参数都变成以json 为主，大部分的都是在body中
            if (context.Request.Method == "GET")
            {
                //据观察，SignalR的关连功能都会带有serverUrl 这个参数
                var body1 = await new StreamReader(context.Request.Body).ReadToEndAsync();
                // Reading the body consumed the original stream, so this copy, rewound below, is
                // what later components read.
                MemoryStream bodyStream1 = new MemoryStream();
                StreamWriter writer1 = new StreamWriter(bodyStream1);
                writer1.Write(body1);
                writer1.Flush();
                bodyStream1.Position = 0;
                string serverUrlFromGet = HttpUtility.ParseQueryString(body1)["serverUrl"];      //获取指定的内容  
                if (!string.IsNullOrWhiteSpace(serverUrlFromGet))
                {
                    if (serverUrlFromGet != HostCommBusiness.LocalHostServerURL)
                    {
                        context.Response.StatusCode = 400;
                        BusinessResult result = new BusinessResult(false, "ServerUrl中的主机IP，必须是当前运行的主机IP");
                        await context.Response.WriteAsync(JsonConvert.SerializeObject(result));
                        return;
                    }
                    context.Request.Body = bodyStream1;
                }
                else
                {
                    // An empty body gives null and passes; text that is not a JSON object makes
                    // this call throw.
                    JObject jObject = null;
                    bool invalidJson = false;
                    try
                    {
                        jObject = JsonConvert.DeserializeObject<JObject>(body1);
                    }
                    catch (JsonException)
                    {
                        invalidJson = true;
                    }
                    // A JSON object lacking serverUrl compares null here, so it is rejected.
                    if (invalidJson || (jObject != null && jObject["serverUrl"]?.ToString() != HostCommBusiness.LocalHostServerURL))
                    {
                        context.Response.StatusCode = 400;
                        BusinessResult result = new BusinessResult(false, "ServerUrl中的主机IP，必须是当前运行的主机IP");
                        await context.Response.WriteAsync(JsonConvert.SerializeObject(result));
                        return;
                    }
                    else
                    {
                        context.Request.Body = bodyStream1;
                    }
                }
            }
            await Next.Invoke(context);
        }


    }
}
