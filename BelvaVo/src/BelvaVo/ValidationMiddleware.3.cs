/*
 * OWIN middleware that checks each POST body's ServerUrl against
 * HostCommBusiness.LocalHostServerURL before passing the request on. A mismatch gets a 400 with a
 * serialized BusinessResult. The body is read first as form-encoded fields and, if no ServerUrl is
 * found there, as JSON. Because reading consumes the request stream, an in-memory copy replaces it
 * for later components.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using Microsoft.Owin;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Owin;

namespace BelvaVo
{
    using Models.DtoModels;
    using System.Web;
    using ComBusinessLayer.HostBusiness;

    public class ValidationMiddleware : OwinMiddleware
    {
        public ValidationMiddleware(OwinMiddleware next) : base(next) { }

        public override async Task Invoke(IOwinContext context)
        {

            if (context.Request.Method == "POST")
            {
                var body = await new StreamReader(context.Request.Body).ReadToEndAsync();

                // The copy is rewound to 0 so the next reader starts at the beginning instead of
                // at the end of the written data.
                var memStream = new MemoryStream();
                var sWriter = new StreamWriter(memStream);
                sWriter.Write(body);
                sWriter.Flush();
                memStream.Position = 0;

                // A JSON body has no form key named ServerUrl, so this yields null and control
                // falls to the JSON branch.
                var serverUrl = HttpUtility.ParseQueryString(body)["ServerUrl"];

                if (!string.IsNullOrWhiteSpace(serverUrl))
                {

                    if (serverUrl != HostCommBusiness.LocalHostServerURL)
                    {
                        context.Response.StatusCode = (int)System.Net.HttpStatusCode.BadRequest;
                        var invalidResult = new BusinessResult(false, "消息参数错误,拒绝转发.");
                        await context.Response.WriteAsync(JsonConvert.SerializeObject(invalidResult));
                        return;
                    }

                }
                else
                {
                    JObject jsonObject;
                    try
                    {
                        jsonObject = JsonConvert.DeserializeObject<JObject>(body);
                    }
                    catch (JsonException)
                    {
                        // Malformed JSON becomes an empty object, whose missing ServerUrl compares
                        // as null below.
                        jsonObject = new JObject();
                    }

                    if (jsonObject != null && jsonObject["ServerUrl"]?.ToString() != HostCommBusiness.LocalHostServerURL)
                    {
                        context.Response.StatusCode = (int)System.Net.HttpStatusCode.BadRequest;
                        var invalidResult = new BusinessResult(false, "消息参数错误,拒绝转发.");
                        await context.Response.WriteAsync(JsonConvert.SerializeObject(invalidResult));
                        return;
                    }
                }

                // This is only reached for accepted requests.
                context.Request.Body = memStream;

            }

            await Next.Invoke(context);
        }
    }
}
