/*
 * Provides a POST endpoint that runs the upload of stored log records and reports the outcome as a
 * JSON business result. The request path is logged first, and the upload count decides between a
 * success result and a failure result whose message says there are no logs to upload.
 */
using ComBusinessLayer.BaseBusiness;
using Models;
using Models.DtoModels;
using Newtonsoft.Json.Linq;
using SeviceLayer;
using Swashbuckle.Swagger.Annotations;
using System.Net;
using System.Net.Http;
using System.Web.Http;

namespace BelvaVo.Controller
{
    /// <summary>
    /// Log控制器
    /// </summary>
    [RoutePrefix("api/log")]
    public class LogController : ApiController
    {
        [Route("UploadLog")]
        [SwaggerOperation(Tags = new[] { "日志管理" })]
        [SwaggerResponse(HttpStatusCode.OK)]
        [HttpPost]
        public IHttpActionResult UploadLog([FromBody] JObject requestData)
        {
            Log4NetService.NotesToFile("/api/log/UploadLog");

            // Only a count above zero counts as success, so a count of zero or any negative value
            // returns the failure result.
            if (new ComBusinessLayer.BaseBusiness.UpLogBusiness().UpLoadDBLogALL() > 0)
            {
                return Json(new BusinessResult(true, ""));
            }
            else
            {
                return Json(new BusinessResult(false, "没有要上传的日志"));
            }
        }
    }
}
