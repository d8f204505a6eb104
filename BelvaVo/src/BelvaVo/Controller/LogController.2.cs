/*
 * Uploads stored log records on request and reports the outcome as a JSON BusinessResult. The
 * request body is accepted but never read, so every call triggers the same full upload; the
 * outcome depends only on the count that the business object returns.
 */
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IBaseBusiness;
using Models.DtoModels;
using Newtonsoft.Json.Linq;
using Swashbuckle.Swagger.Annotations;
using System.Data.SQLite;
using System.Net;
using System.Web.Http;
using System.Web.Http.Results;

namespace BelvaVo.Controller
{
    //æ—¥å¿—æ§åˆ¶ç±»
    [RoutePrefix("api/log")]
    public class LogController : ApiController
    {
        /// <summary>
        /// ä¸Šä¼ æ—¥å¿—
        /// </summary>
        /// <param name="requestData">æ•°æ®ä¿¡æ¯</param>
        /// <returns>JSONæ•°æ®ä¿¡æ¯</returns>
        [SwaggerResponse(HttpStatusCode.OK)]
        [SwaggerOperation(null)]
        [HttpPost, Route("UploadLog")]
        public IHttpActionResult UploadLog([FromBody] JObject requestData)
        {
            // The call is logged before the upload starts, so the log file still records it if the
            // upload throws.
            SeviceLayer.Log4NetService.NotesToFile(ConstantStrings.StringLookup.Get(534));
            IUpLogBusiness upLogBusiness = new UpLogBusiness();
            // Success only when the upload reports more than zero records; a count of zero, such
            // as when nothing was stored, gives a failure result carrying a looked-up message.
            if (upLogBusiness.UpLoadDBLogALL() > 0)
            { return Json(new BusinessResult(true, "")); }
            else
            { return Json(new BusinessResult(false, ConstantStrings.StringLookup.Get(552))); }
        }
    }
}
