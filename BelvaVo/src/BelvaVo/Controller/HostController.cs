/*
 * Exposes one POST endpoint that reads a sync time from the table master business layer and
 * returns it, together with CommBusiness.SID and CommBusiness.SPID, inside a BusinessResult.
 */
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.HostBusiness;
using Models;
using Models.DtoModels;
using Newtonsoft.Json.Linq;
using SeviceLayer;
using Swashbuckle.Swagger.Annotations;
using System;
using System.Net.Http;
using System.Web.Http;

namespace BelvaVo.Controller
{
    /// <summary>
    /// Host控制器
    /// </summary>
    [RoutePrefix("api/host")]
    public class HostController : ApiController
    {
        ComBusinessLayer.IHostBusiness.ITableMasterTmpBusiness hMasterControllerBusiness = new TableMasterTmpBusiness();
        /// <summary>
        /// 获取Host端预结账数据的G发送时间，BT判断。
        /// </summary>
        [Route("GetHostSyncTime")]
        [HttpPost]
        public IHttpActionResult GetHostSyncTime()
        {
            DateTime sytime = hMasterControllerBusiness.GetSyncDateTime();
            // The custom format gives year/month/day and 24-hour time with seconds; "/" in a
            // custom format string is replaced by the current culture's date separator.
            var data = new { sid = CommBusiness.SID, spid = CommBusiness.SPID, synctime = sytime.ToString("yyyy/MM/dd HH:mm:ss") };
            // The result is always marked successful with an empty message.
            return Json(new BusinessResult(true, "", data));
        }
    }
}
