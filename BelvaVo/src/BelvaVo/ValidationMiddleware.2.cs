/*
 * Rejects POST requests whose lan-server-address differs from the host's local server URL, before
 * they reach later middleware. The body is read once, checked as form data and then as JSON, and
 * copied into a memory stream that replaces the consumed request body. Other methods pass straight
 * through.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using System.Web;
using Microsoft.Owin;
using Owin;
using Newtonsoft.Json;
using Models.DtoModels;
using Newtonsoft.Json.Linq;
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.HostBusiness;

namespace BelvaVo
{
    public class ValidationMiddleware: OwinMiddleware
    {
        public ValidationMiddleware(OwinMiddleware next): base(next)
        {

        }

        public override async Task Invoke(IOwinContext context)
        {
            if(context.Request.Method == "POST")
            {
                string strRetbody = await new StreamReader(context.Request.Body).ReadToEndAsync();
                // The copy is rewound to position 0 so the next reader starts at the first
                // character.
                var memStream = new MemoryStream();
                StreamWriter writer = new StreamWriter(memStream);
                writer.Write(strRetbody);
                writer.Flush();
                memStream.Position = 0;
                // A form body like a=1&lan-server-address=x yields x; a JSON body yields null and
                // falls to the JSON check.
                var url = HttpUtility.ParseQueryString(strRetbody).Get("lan-server-address");
                if (string.IsNullOrWhiteSpace(url))
                {
                    JObject jo = null;
                    try
                    {
                        jo = JsonConvert.DeserializeObject<JObject>(strRetbody);
                    }
                    catch (JsonException)
                    {
                        // Malformed JSON becomes an empty object, so the missing key reads as null
                        // in the comparison below.
                        jo = new JObject();
                    }
                    if (jo != null && jo["lan-server-address"]?.ToString() != HostCommBusiness.LocalHostServerURL)
                    {
                        // The rejection answers 400 with a failed BusinessResult and returns
                        // without calling Next.
                        context.Response.StatusCode = 400;
                        BusinessResult _br = new BusinessResult(false, "服务器地址错误");
                        await context.Response.WriteAsync(JsonConvert.SerializeObject(_br));
                        return;
                    }
                }
                else if (url != HostCommBusiness.LocalHostServerURL)
                {
                    context.Response.StatusCode = 400;
                    BusinessResult _br = new BusinessResult(false, "服务器地址错误");
                    await context.Response.WriteAsync(JsonConvert.SerializeObject(_br));
                    return;
                }
                // Only requests that passed validation get the readable copy.
                context.Request.Body = memStream;


            }
            await Next.Invoke(context);
        }
    }
}
